/*
 * StartLiveness is void, so its outcome comes only through the delegate: an isAlive flag plus the
 * best face image bytes.
 */
namespace BrasaRex.Services
{
    public delegate void FaceLivenessServiceDelegate(bool isAlive, byte[] bestFaceImageData);

    public interface IFaceLivenessService
    {
        void StartLiveness(string language, FaceLivenessServiceDelegate result);
    }
}
