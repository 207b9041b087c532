/*
 * Shows a captured attachment full-screen without a navigation bar, with pan and pinch-zoom, and
 * returns the user's choice through a callback. The image is read lazily, from in-memory bytes if
 * present, otherwise from a file opened through the file service. Retake disposes the attachment
 * before notifying the callback, while Save passes it on.
 */
using System;
using System.IO;
using System.Linq;
using BrasaRex.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.DigitalLending
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DigitalLendingOfPreviewFormPage : ContentPage
	{
		private readonly IDigitalLendingOfPreviewFormPageCallback _callback;
		private readonly DTO.Attachment _imageFile;
		public DigitalLendingOfPreviewFormPage(DTO.Attachment imageFile, IDigitalLendingOfPreviewFormPageCallback callback )
		{
			_imageFile = imageFile;
			_callback = callback;

			InitializeComponent();

			NavigationPage.SetHasNavigationBar(this, false);

			// The factory runs when the image loads; bytes win over the file name, and with
			// neither it yields null.
			FormImage.Source = ImageSource.FromStream(() =>
			{
				if (_imageFile.Data != null)
				{
					MemoryStream stream = new MemoryStream(_imageFile.Data);

					return stream;
				}
				else if( _imageFile.DataFile != null)
				{
					string fileName = _imageFile.DataFile;
					Stream stream = DependencyService.Get<IFileService>().OpenFileInput(fileName);
					return stream;
				}

				return null;
			});
		}

		private double imageScale;
		private double startX;
		private double startY;
		private double startScale;
		private void FormImage_OnPanUpdated(object sender, PanUpdatedEventArgs e)
		{
			try
			{
				switch (e.StatusType)
				{
					case GestureStatus.Started:
						{
							// Offsets are saved at gesture start because TotalX and TotalY are
							// cumulative from there, e.g. start 10 plus TotalX 25 gives 35.
							startX = FormImage.TranslationX;
							startY = FormImage.TranslationY;
						}
						break;

					case GestureStatus.Running:
						{
							FormImage.TranslationX = startX + e.TotalX;
							FormImage.TranslationY = startY + e.TotalY;
						}
						break;
				}
			}
			catch ( Exception )
			{

			}
		}

		private void FormImage_OnPinchUpdated(object sender, PinchGestureUpdatedEventArgs e)
		{
			try
			{
				switch (e.Status)
				{
					case GestureStatus.Started:
						{
							startScale = FormImage.Scale;
							
							imageScale = FormImage.Scale;
						}
						break;

					case GestureStatus.Running:
						{
							// Each update adds (Scale-1)*startScale, e.g. startScale 2 and Scale
							// 1.1 adds 0.2; the clamp stops zooming out at 1.
							imageScale += (e.Scale-1)*startScale;
							imageScale = Math.Max(1, imageScale);

							FormImage.Scale = imageScale;
						}
						break;
				}
			}
			catch (Exception)
			{

			}
		}
		public void  RetakeButton_Clicked( object sender, EventArgs e )
		{
			// Disposed before OnRetake runs, so the callback must not read this attachment.
			_imageFile.Dispose();
			_callback?.OnRetake( this );
		}
		public void SaveButton_Clicked( object sender, EventArgs e)
		{
			_callback?.OnSave( this, _imageFile );
		}
	}
}
