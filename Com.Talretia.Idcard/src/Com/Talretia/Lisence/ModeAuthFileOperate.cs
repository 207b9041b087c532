namespace Com.Talretia.Lisence {
	public partial class ModeAuthFileOperate {
	}
}
