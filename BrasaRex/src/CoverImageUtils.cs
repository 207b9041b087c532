/*
 * Picks the images and greeting text for the customer's cover and overview backgrounds, reading
 * its state from PrinoMex.Current. Images are tried in a fixed order: first a cover file saved
 * locally under a name built from the customer ID, then a server background URL from
 * OverviewBackgroundImage, then an embedded resource chosen by the IsPB, IsKSE and IsCE flags. The
 * setter methods fill a placeholder/cover pair. The placeholder gets the local file or the
 * embedded default, and the cover gets the remote image or null. GetCoverImage and
 * GetImageCoverTransaction return a single source instead.
 */
using System;
using System.Resources;
using BrasaRex.SAL;
using Xamarin.Forms;

namespace BrasaRex
{
    public class CoverImageUtils
    {
        /// <summary>
        /// Resolved once, when the class is first used, so the file service implementation must be
        /// registered with DependencyService before any member here is touched.
        /// </summary>
        private static Services.IFileService fileService = DependencyService.Get<Services.IFileService>();

        /// <summary>
        /// The name is rebuilt on each read from the current CustomerID and lowercased, so a
        /// customer ID "AB12" gives "cover_ab12.png".
        /// </summary>
        public static string UserCoverImage { get => ("cover_" + PrinoMex.Current.Connection.CustomerID + ".png").ToLower(); }

        public static bool HasImageCover
        {
            get
            {
                // With no customer ID the name would be "cover_.png", so this counts as no cover
                // without asking storage.
                if (string.IsNullOrEmpty(PrinoMex.Current.Connection.CustomerID))
                    return false;

                return fileService.HasFile(UserCoverImage);
            }
        }
        public static ImageSource GetImageCoverLocal
        {
            get
            {
                // Each read returns a new source, and the file bytes are read each time that
                // source opens its stream, not when this property is read.
                return ImageSource.FromStream(() => { return new System.IO.MemoryStream(fileService.ReadFile(UserCoverImage)); });
            }
        }

        /// <summary>
        /// Same decision as the Image overload of SetCoverImage, but it uses the vertical embedded
        /// default instead of the horizontal one.
        /// </summary>
        public static void SetVerticalBackgroundImage(Image placeholderImage, Image coverImage)
        {
            var imageName = UserCoverImage;
            // A local cover wins, and the cover control is cleared so only the placeholder shows
            // it.
            if (HasImageCover)
            {
                placeholderImage.Source = CoverImageUtils.GetImageCoverLocal;
                coverImage.Source = null;
            }
            else
            {
                var defaultImage = GetDefaultVerticalBackgroundImage();
                var backgroundImage = PrinoMex.Current.OverviewBackgroundImage;
                if (backgroundImage != null)
                {
                    placeholderImage.Source = defaultImage;
                    try
                    {
                        // The KSE path is used only when the profile's IsKSE is true and that path
                        // is non-empty; otherwise ImagePath is tried. If both are empty, the
                        // cover's previous source is left as it was.
                        if (PrinoMex.Current.CustomerProfile.IsKSE == true && !string.IsNullOrEmpty(backgroundImage.KSEImagePath))
                        {
                            // Downloaded images are cached for 90 days.
                            coverImage.Source = new UriImageSource
                            {
                                Uri = new Uri(backgroundImage.KSEImagePath),
                                CachingEnabled = true,
                                CacheValidity = TimeSpan.FromDays(90),
                            };
                        }
                        else if (!string.IsNullOrEmpty(backgroundImage.ImagePath))
                        {
                            coverImage.Source = new UriImageSource
                            {
                                Uri = new Uri(backgroundImage.ImagePath),
                                CachingEnabled = true,
                                CacheValidity = TimeSpan.FromDays(90),
                            };
                        }
                    }
                    catch (Exception ex)
                    {

                    }
                }
                else
                {
                    placeholderImage.Source = defaultImage;
                    coverImage.Source = null;
                }
            }
        }
        /// <summary>
        /// Same decision as the Image overload, but it writes the caller's ImageSource variables
        /// instead of control sources. In the branches that leave coverImage untouched, the
        /// caller's existing value is kept.
        /// </summary>
        public static void SetCoverImage(ref ImageSource placeholderImage, ref ImageSource coverImage)
        {
            var imageName = UserCoverImage;
            if (HasImageCover)
            {
                placeholderImage = CoverImageUtils.GetImageCoverLocal;
                coverImage = null;
            }
            else
            {
                var defaultImage = GetDefaultCoverImage();
                var backgroundImage = PrinoMex.Current.OverviewBackgroundImage;
                if (backgroundImage != null)
                {
                    placeholderImage = defaultImage;
                    try
                    {
                        if (PrinoMex.Current.CustomerProfile.IsKSE == true && !string.IsNullOrEmpty(backgroundImage.KSEImagePath))
                        {
                            coverImage = new UriImageSource
                            {
                                Uri = new Uri(backgroundImage.KSEImagePath),
                                CachingEnabled = true,
                                CacheValidity = TimeSpan.FromDays(90),
                            };
                        }
                        else if (!string.IsNullOrEmpty(backgroundImage.ImagePath))
                        {
                            coverImage = new UriImageSource
                            {
                                Uri = new Uri(backgroundImage.ImagePath),
                                CachingEnabled = true,
                                CacheValidity = TimeSpan.FromDays(90),
                            };
                        }
                    }
                    catch
                    {
                    }
                }
                else
                {
                    placeholderImage = defaultImage;
                    coverImage = null;
                }
            }
        }
        /// <summary>
        /// Horizontal-default counterpart of SetVerticalBackgroundImage, working on Image controls.
        /// </summary>
        public static void SetCoverImage(Image placeholderImage, Image coverImage)
        {
            var imageName = UserCoverImage;
            if (HasImageCover)
            {
                placeholderImage.Source = CoverImageUtils.GetImageCoverLocal;
                coverImage.Source = null;
            }
            else
            {
                var defaultImage = GetDefaultCoverImage();
                var backgroundImage = PrinoMex.Current.OverviewBackgroundImage;
                if (backgroundImage != null)
                {
                    placeholderImage.Source = defaultImage;
                    try
                    {
                        if (PrinoMex.Current.CustomerProfile.IsKSE == true && !string.IsNullOrEmpty(backgroundImage.KSEImagePath))
                        {
                            coverImage.Source = new UriImageSource
                            {
                                Uri = new Uri(backgroundImage.KSEImagePath),
                                CachingEnabled = true,
                                CacheValidity = TimeSpan.FromDays(90),
                            };
                        }
                        else if (!string.IsNullOrEmpty(backgroundImage.ImagePath))
                        {
                            coverImage.Source = new UriImageSource
                            {
                                Uri = new Uri(backgroundImage.ImagePath),
                                CachingEnabled = true,
                                CacheValidity = TimeSpan.FromDays(90),
                            };
                        }
                    }
                    catch
                    {
                    }
                }
                else
                {
                    placeholderImage.Source = defaultImage;
                    coverImage.Source = null;
                }
            }
        }

        /// <summary>
        /// Passing fromServerOnly skips the local file. Only ImagePath is checked here, never
        /// KSEImagePath. The test is only for null, so an empty ImagePath makes new Uri throw; the
        /// exception is caught and the method falls through to the embedded default.
        /// </summary>
        public static ImageSource GetCoverImage(bool fromServerOnly = false)
        {
            if (!fromServerOnly && HasImageCover)
            {
                return CoverImageUtils.GetImageCoverLocal;
            }
            else
            {
                var backgroundImage = PrinoMex.Current.OverviewBackgroundImage;
                if (backgroundImage != null)
                {
                    try
                    {
                        if (backgroundImage.ImagePath != null)
                            return new UriImageSource
                            {
                                Uri = new Uri(backgroundImage.ImagePath),
                                CachingEnabled = true,
                                CacheValidity = TimeSpan.FromDays(90),
                            };
                    }
                    catch
                    {
                    }
                }
                // The flags are checked in order and the first true one wins, so a state with both
                // IsPB and IsKSE set gets the PB image.
                if (PrinoMex.Current.IsPB)
                    return ImageSource.FromResource("BrasaRex.Images.Common.bg_horizontal_pb.jpg");
                else if (PrinoMex.Current.IsKSE)
                    return ImageSource.FromResource("BrasaRex.Images.Common.bg_horizontal_kse.jpg");
                else if (PrinoMex.Current.IsCE)
                    return ImageSource.FromResource("BrasaRex.Images.Common.bg_horizontal_ce.jpg");
                else
                    return ImageSource.FromResource("BrasaRex.Images.Common.bg_horizontal.jpg");
            }
        }
        /// <summary>
        /// Server greeting text comes first, in Thai when Language is "th" and in English for any
        /// other language. An empty or missing greeting falls back to a greeting by local hour:
        /// 0–11 gives morning, 12–17 gives afternoon, and 18–23 gives evening.
        /// </summary>
        public static string GetGreetingText()
        {
            var backgroundImage = PrinoMex.Current.OverviewBackgroundImage;
            string backgroundText = null;
            if (backgroundImage != null)
            {
                if (PrinoMex.Current.Language == "th")
                {
                    backgroundText = backgroundImage.GreetingTH;
                }
                else
                {
                    backgroundText = backgroundImage.GreetingEN;
                }
            }

            if (!string.IsNullOrEmpty(backgroundText))
                return backgroundText;
            var hour = DateTime.Now.Hour;

            if (hour < 12)
            {
                return Resources.OverviewResources.overview_good_morning;
            }
            else if (hour < 18)
            {
                return Resources.OverviewResources.overview_good_afternoon;
            }
            else
            {
                return Resources.OverviewResources.overview_good_evening;
            }
        }

        /// <summary>
        /// Embedded vertical default, chosen with the same flag order as GetDefaultCoverImage.
        /// </summary>
        public static ImageSource GetDefaultVerticalBackgroundImage()
        {
            if (PrinoMex.Current.IsPB)
                return ImageSource.FromResource("BrasaRex.Images.Common.bg_vertical_pb.jpg");
            else if (PrinoMex.Current.IsKSE)
                return ImageSource.FromResource("BrasaRex.Images.Common.bg_vertical_kse.jpg");
            else if (PrinoMex.Current.IsCE)
                return ImageSource.FromResource("BrasaRex.Images.Common.bg_vertical_ce.jpg");
            else
                return ImageSource.FromResource("BrasaRex.Images.Common.bg_vertical.jpg");
        }
        public static ImageSource GetDefaultCoverImage()
        {
            if (PrinoMex.Current.IsPB)
                return ImageSource.FromResource("BrasaRex.Images.Common.bg_horizontal_pb.jpg");
            else if (PrinoMex.Current.IsKSE)
                return ImageSource.FromResource("BrasaRex.Images.Common.bg_horizontal_kse.jpg");
            else if (PrinoMex.Current.IsCE)
                return ImageSource.FromResource("BrasaRex.Images.Common.bg_horizontal_ce.jpg");
            else
                return ImageSource.FromResource("BrasaRex.Images.Common.bg_horizontal.jpg");
        }

        /// <summary>
        /// Unlike GetCoverImage, this never uses the server image: it returns only the local file
        /// or the embedded default.
        /// </summary>
        public static ImageSource GetImageCoverTransaction()
        {
            if (HasImageCover)
            {
                return CoverImageUtils.GetImageCoverLocal;
            }
            else
            {
                return GetDefaultCoverImage();
            }
        }
    }
}
