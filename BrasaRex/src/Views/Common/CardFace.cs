/*
 * Resolves a card face's big, small and circle image paths against the shared image server prefix,
 * downloads the three images in parallel, and then either merges the result into the static
 * database-bound list or writes it back onto the caller's entity, depending on
 * RegisterHelper.cardFaceFromRegister. GetValue later turns stored bytes, or Base64 text when
 * present, into Xamarin ImageSource values for one size at a time. State is shared through static
 * members of NewOverviewGridContentView: the server prefix comes from cardFaceList, and merged
 * entries go to cardFaceListForDB. Two helpers also convert text to and from strings of binary
 * digits.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Services;
using BrasaRex.Views.Overview;
using BrasaRex.Views.Register;
using Xamarin.Forms;

namespace BrasaRex.Views.Common
{
    public class CardFace
    {
        /// <summary>
        /// Captured once, when this type is first initialized, from
        /// NewOverviewGridContentView.cardFaceList; a later reassignment of that field is not seen
        /// here. It must be non-null before SetEntityToListForDB creates a new list, because that
        /// method reads ImageServerPath from it.
        /// </summary>
        private static CardFaceList cardfaceList = NewOverviewGridContentView.cardFaceList;

        /// <summary>
        /// Writes each UTF-16 char as base-2 digits left-padded to 8, e.g. 'A' (65) becomes
        /// "01000001". Chars above 255 produce more than 8 digits, so the output only round-trips
        /// through BinaryToString when every char is below 128.
        /// </summary>
        public static string StringToBinary(string imagepath)
        {
            var bits = new System.Text.StringBuilder();
            foreach (char c in imagepath.ToCharArray())
            {
                bits.Append(Convert.ToString(c, 2).PadLeft(8, '0'));
            }
            return bits.ToString();
        }
        /// <summary>
        /// Parses consecutive 8-digit groups as bytes and decodes them as UTF-8, e.g. "01000001"
        /// gives 65 and then "A". The length must be a multiple of 8, or Substring throws on the
        /// last group.
        /// </summary>
        public static string BinaryToString(string data)
        {
            List<byte> byteList = new List<byte>();

            for (int i = 0; i < data.Length; i += 8)
            {
                byteList.Add(Convert.ToByte(data.Substring(i, 8), 2));
            }
            return System.Text.Encoding.UTF8.GetString(byteList.ToArray(), 0, byteList.Count());
        }

        /// <summary>
        /// A single client is shared by every download. The timeout constant is a compile-time
        /// constant, so declaring it below this initializer still works.
        /// </summary>
        private static readonly HttpClient _httpClient = new HttpClient()
        {
            Timeout = TimeSpan.FromSeconds(_downloadImageTimeoutInSeconds)
        };
        private const Int32 _downloadImageTimeoutInSeconds = 15;
        /// <summary>
        /// Returns the body bytes only for status 200. An empty or null URL, any other status, a
        /// timeout, or any other exception yields null, so callers must treat null as "no image".
        /// </summary>
        private static async Task<byte[]> DownloadImageAsync(string imageUrl)
        {
            try
            {
                if (!String.IsNullOrEmpty(imageUrl))
                {
                    var response = await _httpClient.GetAsync(imageUrl);

                    if (response.StatusCode == System.Net.HttpStatusCode.OK)
                    {
                        return await response.Content.ReadAsByteArrayAsync();
                    }
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    return null;
                }

            }
            catch (Exception e)
            {
                return null;
            }
        }

        /// <summary>
        /// Blocks the calling thread twice with Task.WaitAll: first while the paths are resolved,
        /// then while the downloads run.
        /// </summary>
        public static void SetValue(CardFaceEntity cardFace)
        {
            // Fresh entity that collects the resolved paths and downloaded bytes; the input entity
            // is only changed in the register branch.
            CardFaceEntity cardfaceEntity = new CardFaceEntity();
            string bigImagePath = "";
            string smallImagePath = "";
            string circleImagePath = "";

            // Path rule, shared by all three tasks: an absolute http or https path is kept, a
            // relative path gets ImageServerPath prepended (prefix "P/" with "x.png" gives
            // "P/x.png"), and a path starting with "card" or an empty path stays "", so nothing is
            // downloaded for it.
            Task taskSetBigImagePath = Task.Run(() =>
            {
                try
                {
                    if (!String.IsNullOrEmpty(cardFace.BigImagePath))
                    {
                        if (cardFace.BigImagePath.StartsWith("https://") || cardFace.BigImagePath.StartsWith("http://"))
                        {
                            bigImagePath = cardFace.BigImagePath;
                        }
                        else
                        {
                            if (!cardFace.BigImagePath.StartsWith("card"))
                            {
                                bigImagePath = cardfaceList.ImageServerPath + cardFace.BigImagePath;
                            }

                        }
                    }
                }
                catch { }
                // Runs even after an exception in the try block, in which case the entity receives
                // "".
                cardfaceEntity.BigImagePath = bigImagePath;
            });

            // Same rule as the big image, applied to the small path.
            Task taskSetSmallImagePath = Task.Run(() =>
            {
                try
                {
                    if (!String.IsNullOrEmpty(cardFace.SmallImagePath))
                    {
                        if (cardFace.SmallImagePath.StartsWith("https://") || cardFace.SmallImagePath.StartsWith("http://"))
                        {
                            smallImagePath = cardFace.SmallImagePath;
                        }
                        else
                        {
                            if (!cardFace.SmallImagePath.StartsWith("card"))
                            {
                                smallImagePath = cardfaceList.ImageServerPath + cardFace.SmallImagePath;
                            }
                        }
                    }

                }
                catch { }
                cardfaceEntity.SmallImagePath = smallImagePath;
            });

            // Same rule again for the circle path.
            Task taskSetCircleImagePath = Task.Run(() =>
            {
                try
                {
                    if (!String.IsNullOrEmpty(cardFace.CircleImagePath))
                    {
                        if (cardFace.CircleImagePath.StartsWith("https://") || cardFace.CircleImagePath.StartsWith("http://"))
                        {
                            circleImagePath = cardFace.CircleImagePath;
                        }
                        else
                        {
                            if (!cardFace.CircleImagePath.StartsWith("card"))
                            {
                                circleImagePath = cardfaceList.ImageServerPath + cardFace.CircleImagePath;
                            }
                        }
                    }
                }
                catch { }

                cardfaceEntity.CircleImagePath = circleImagePath;
            });

            // The download lambdas read the captured path locals, so all three must be resolved
            // before the downloads start.
            Task.WaitAll(taskSetBigImagePath, taskSetSmallImagePath, taskSetCircleImagePath);

            byte[] byteBig = null;
            byte[] byteSmall = null;
            byte[] byteCircle = null;

            // The three downloads run concurrently; each leaves its byte array null on any
            // failure.
            var taskBigImage = Task.Run(async () =>
            {
                byteBig = await DownloadImageAsync(bigImagePath);
            });

            var taskSmallImage = Task.Run(async () =>
            {
                byteSmall = await DownloadImageAsync(smallImagePath);
            });

            var taskCircleImage = Task.Run(async () =>
            {
                byteCircle = await DownloadImageAsync(circleImagePath);
            });

            Task.WaitAll(taskBigImage, taskSmallImage, taskCircleImage);

            try
            {
                cardfaceEntity.BigImage = byteBig;
                cardfaceEntity.SmallImage = byteSmall;
                cardfaceEntity.CircleImage = byteCircle;
            }
            catch (Exception e)
            {

            }

            // When the card face does not come from registration, the ids and Base64 fields are
            // copied into the new entity and merged into the database list. Otherwise the resolved
            // paths and bytes are written back onto the caller's entity and nothing is stored.
            if (!RegisterHelper.cardFaceFromRegister)
            {
                cardfaceEntity.CardID = cardFace.CardID;
                cardfaceEntity.BinNo = cardFace.BinNo;
                cardfaceEntity.BusinessID = cardFace.BusinessID;
                cardfaceEntity.CardImage = cardFace.CardImage;
                cardfaceEntity.BigImage = byteBig;
                cardfaceEntity.SmallImage = byteSmall;
                cardfaceEntity.CircleImage = byteCircle;
                cardfaceEntity.ByteBigImagePath = cardFace.ByteBigImagePath;
                cardfaceEntity.ByteSmallImagePath = cardFace.ByteSmallImagePath;
                cardfaceEntity.ByteCircleImagePath = cardFace.ByteCircleImagePath;

                SetEntityToListForDB(cardfaceEntity);
            }
            else
            {
                // Mutates the caller's object in place, so a path starting with "card" is replaced
                // by "" here.
                cardFace.BigImagePath = cardfaceEntity.BigImagePath;
                cardFace.SmallImagePath = cardfaceEntity.SmallImagePath;
                cardFace.CircleImagePath = cardfaceEntity.CircleImagePath;
                cardFace.BigImage = byteBig;
                cardFace.SmallImage = byteSmall;
                cardFace.CircleImage = byteCircle;
            }

        }

        /// <summary>
        /// Creates the database list on first use. Afterwards it matches by BinNo: a match only has
        /// its missing image bytes filled in, and an entity with no match is appended.
        /// </summary>
        public static void SetEntityToListForDB(CardFaceEntity cardfaceEntity)
        {
            if (NewOverviewGridContentView.cardFaceListForDB?.CardFaceListResult == null)
            {
                var obj = new CardFaceList();
                obj.ImageServerPath = cardfaceList.ImageServerPath;
                // Local time at the moment the list is first created; the merges below do not
                // update it.
                obj.UpdateDateCardFace = DateTime.Now;
                obj.CardFaceListResult = new List<CardFaceEntity>();
                obj.CardFaceListResult.Add(cardfaceEntity);
                NewOverviewGridContentView.cardFaceListForDB = obj;
            }
            else
            {
                if (NewOverviewGridContentView.hasNewCardFace)
                {
                    // Find returns the first entry with an equal BinNo. An entry whose BinNo is
                    // null is rejected by the next check, so such an entity is appended rather
                    // than merged.
                    CardFaceEntity oldObj = NewOverviewGridContentView.cardFaceListForDB.CardFaceListResult.Find(x => x.BinNo == cardfaceEntity.BinNo);
                    if (oldObj != null && oldObj.BinNo != null)
                    {
                        // Existing non-null images are kept; only the gaps are filled. The paths
                        // and ids of the existing entry stay unchanged.
                        if (oldObj.BigImage == null)
                            oldObj.BigImage = cardfaceEntity.BigImage;
                        if (oldObj.SmallImage == null)
                            oldObj.SmallImage = cardfaceEntity.SmallImage;
                        if (oldObj.CircleImage == null)
                            oldObj.CircleImage = cardfaceEntity.CircleImage;
                    }
                    else
                    {
                        NewOverviewGridContentView.cardFaceListForDB.CardFaceListResult.Add(cardfaceEntity);
                    }
                }
                else
                {
                    // Same merge as above: fill the null images of the first entry with this
                    // BinNo, otherwise append.
                    CardFaceEntity oldObj = NewOverviewGridContentView.cardFaceListForDB.CardFaceListResult.Find(x => x.BinNo == cardfaceEntity.BinNo);
                    if (oldObj != null && oldObj.BinNo != null)
                    {
                        if (oldObj.BigImage == null)
                            oldObj.BigImage = cardfaceEntity.BigImage;
                        if (oldObj.SmallImage == null)
                            oldObj.SmallImage = cardfaceEntity.SmallImage;
                        if (oldObj.CircleImage == null)
                            oldObj.CircleImage = cardfaceEntity.CircleImage;
                    }
                    else
                    {
                        NewOverviewGridContentView.cardFaceListForDB.CardFaceListResult.Add(cardfaceEntity);
                    }
                }
            }
        }


        /// <summary>
        /// Returns the same instance, mutated. When hasToConvert is false, or sizeImage is not
        /// exactly "small", "big" or "circle" (case-sensitive), nothing changes. For a matching
        /// size, the Base64 string field takes priority and the raw byte array is the fallback.
        /// </summary>
        public static CardFaceEntity GetValue(CardFaceEntity cardFace, bool hasToConvert, string sizeImage) // hasToConvert: convert Image Path from Base64 String
        {
            if (hasToConvert)
            {
                if (sizeImage == "small")
                {
                    byte[] byteImage = cardFace.SmallImage;
                    if (!string.IsNullOrEmpty(cardFace.ByteSmallImagePath)) // Case 2 : Not Available Images on Server -> Get Images From Path Converted
                    {
                        try
                        {
                            byte[] imageByteArray = System.Convert.FromBase64String(cardFace.ByteSmallImagePath);
                            if (imageByteArray != null)
                            {
                                cardFace.SmallImageSource = DownloadedImageAsImageStreamFromBase64String(imageByteArray);

                            }
                        }
                        catch (Exception e)
                        {
                            cardFace.SmallImageSource = DownloadedImageAsImageStreamFromBase64String(byteImage);
                        }
                    }
                    else
                    {
                        cardFace.SmallImageSource = DownloadedImageAsImageStreamFromBase64String(byteImage);
                    }

                }
                else if (sizeImage == "big")
                {
                    // Same Base64-first, bytes-second order for the big image.
                    byte[] byteImage = cardFace.BigImage;
                    if (!string.IsNullOrEmpty(cardFace.ByteBigImagePath))
                    {
                        try
                        {
                            byte[] imageByteArray = System.Convert.FromBase64String(cardFace.ByteBigImagePath);
                            if (imageByteArray != null)
                            {
                                cardFace.BigImageSource = DownloadedImageAsImageStreamFromBase64String(imageByteArray);

                            }
                        }
                        catch (Exception e)
                        {
                            cardFace.BigImageSource = DownloadedImageAsImageStreamFromBase64String(byteImage);
                        }
                    }
                    else
                    {
                        cardFace.BigImageSource = DownloadedImageAsImageStreamFromBase64String(byteImage);
                    }
                }
                else if (sizeImage == "circle")
                {
                    // Same order for the circle image.
                    byte[] byteImage = cardFace.CircleImage;
                    if (!string.IsNullOrEmpty(cardFace.ByteCircleImagePath))
                    {
                        try
                        {
                            byte[] imageByteArray = System.Convert.FromBase64String(cardFace.ByteCircleImagePath);
                            if (imageByteArray != null)
                            {
                                cardFace.CircleImageSource = DownloadedImageAsImageStreamFromBase64String(imageByteArray);

                            }
                        }
                        catch (Exception e)
                        {
                            cardFace.CircleImageSource = DownloadedImageAsImageStreamFromBase64String(byteImage);
                        }
                    }
                    else
                    {
                        cardFace.CircleImageSource = DownloadedImageAsImageStreamFromBase64String(byteImage);
                    }
                }
            }
            return cardFace;
        }

        /// <summary>
        /// Takes raw image bytes, not Base64 text, and returns null for null input. The stream
        /// factory creates a new MemoryStream on every call, so the image can be loaded more than
        /// once from the same array.
        /// </summary>
        public static ImageSource DownloadedImageAsImageStreamFromBase64String(byte[] image)
        {
            try
            {
                if (image == null) return null;

                byte[] imageByteArray = image;

                return ImageSource.FromStream(() => new MemoryStream(imageByteArray));
            }
            catch (Exception e)
            {
                return null;
            }

        }
    }
}
