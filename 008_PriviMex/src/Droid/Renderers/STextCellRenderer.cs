/*
 * Gives each TextCell's native Android view the cell's AutomationId as its ContentDescription, so
 * accessibility services and UI automation can find the cell by that id. The base renderer does
 * all other rendering.
 */
using Android.Content;
using Android.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using PriviMex.Droid.Renderers;
using View = Android.Views.View;

[assembly: ExportRenderer(typeof(TextCell), typeof(STextCellRenderer))]
namespace PriviMex.Droid.Renderers
{
    public class STextCellRenderer : TextCellRenderer
    {
        protected override View GetCellCore(Cell item, View convertView, ViewGroup parent, Context context)
        {
            var cellCore = base.GetCellCore(item, convertView, parent, context);
            cellCore.ContentDescription = Cell.AutomationId;
            return cellCore;
        }
    }
}
