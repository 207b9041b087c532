/*
 * Struct that holds only two constant JPEG file names, a general one and one for the profile user.
 */
namespace BrasaRex.DTO.Struct
{
    public struct CropImage
    {
        public const string SelectedCorpImage = "CorpImage.jpg";
        public const string SelectedCorpImage_ProfileUser = "CorpImage_ProfileUser.jpg";
    }
}
