namespace Com.Talretia.Lisence {
	public partial class MachineCode {
	}
}
