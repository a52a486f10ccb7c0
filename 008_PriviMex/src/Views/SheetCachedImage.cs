/*
 * Picks the icon for one sheet and returns it as a CachedImage, dimmed to 0.4 opacity when it is
 * not enabled. An unfinished sheet gets the plain icon. A finished sheet gets a passed or failed
 * icon, in its gradient variant when the sheet can be repeated.
 */
using FFImageLoading.Forms;
using PriviMex.Services;
using PriviMex.Util;

namespace PriviMex.Views
{
	public class SheetCachedImage
	{
		private const string SheetImagePath = "ic_sheet.png";
		private const string SheetPassedImagePath = "ic_sheet_passed.png";
		private const string SheetFailedImagePath = "ic_sheet_failed.png";

		private const string SheetPassedGradientImagePath = "ic_sheet_passed_gradient.png";
		private const string SheetFailedGradientImagePath = "ic_sheet_failed_gradient.png";

		public CachedImage NewCachedImage(SheetItem sheetItem, bool canRepeat, bool enabled)
		{
			var cachedImage = new CachedImage()
			{
				Source = MediaService.ResolveOSImagePath(SheetImagePath),
				Aspect = Xamarin.Forms.Aspect.AspectFit,
				Opacity = enabled ? 1.0 : 0.4
			};

			// Every branch below sets Source, so the value in the initializer is only a default
			// that is always replaced.
			if (sheetItem.IsDone())
			{
				if (canRepeat)
				{
					if (sheetItem.IsRight())
						cachedImage.Source = MediaService.ResolveOSImagePath(SheetPassedGradientImagePath);
					else
						cachedImage.Source = MediaService.ResolveOSImagePath(SheetFailedGradientImagePath);
				}
				else
				{
					if (sheetItem.IsRight())
						cachedImage.Source = MediaService.ResolveOSImagePath(SheetPassedImagePath);
					else
						cachedImage.Source = MediaService.ResolveOSImagePath(SheetFailedImagePath);
				}
			}
			else
				cachedImage.Source = MediaService.ResolveOSImagePath(SheetImagePath);

			return cachedImage;
		}
	}
}
