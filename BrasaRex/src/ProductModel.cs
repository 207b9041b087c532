/// <summary>
/// A plain data holder for an image path, a header and description text.
/// </summary>
public class ProductModel{
    public string ImagePath { get; set; }
    public string Header { get; set; }
    public string Description { get; set; }
}
