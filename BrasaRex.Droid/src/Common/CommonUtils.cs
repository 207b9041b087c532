/*
 * Decodes a compressed image into an Android Bitmap and returns a copy of that bitmap's raw pixel
 * bytes, moving them through a direct ByteBuffer into a managed array.
 */
using System.Runtime.InteropServices;
using Android.Graphics;
using Java.Nio;

namespace BrasaRex.Droid.Common
{
    public class CommonUtils
    {
        // imageData => compressed image, PNG or JPEG format
        public static byte[] RawByteToRGBPixels(byte[] imageData)
        {
            Bitmap bitmap = BitmapFactory.DecodeByteArray(imageData, 0, imageData.Length);
            int width = bitmap.Width;
            int height = bitmap.Height;
            // 创建一个字节数组，用于存储RGB值
            byte[] rgbData = new byte[bitmap.ByteCount];

            // 使用ByteBuffer来获取像素数据
            ByteBuffer buffer = ByteBuffer.AllocateDirect(bitmap.ByteCount);
            // The buffer must be direct because GetDirectBufferAddress only returns a native
            // address for direct buffers, and Marshal.Copy reads from that address.
            bitmap.CopyPixelsToBuffer(buffer);

            // 将ByteBuffer的数据复制到数组中
            Marshal.Copy(buffer.GetDirectBufferAddress(), rgbData, 0, rgbData.Length);
            
            // The byte layout follows the decoded bitmap's config, so it is not necessarily three
            // bytes per pixel.
            return rgbData;
        }
    }
}
