/*
 * Contract for a bottom sheet that is given a list of items and then shown or hidden.
 */
using System.Collections.Generic;

namespace PriviMex.Dependencies
{
    public interface IBottomSheet
    {
        void Show();

        void Hide();

        void SetContent(List<BottomSheetItem> list);
    }
}
