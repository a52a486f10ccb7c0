namespace PriviMex.Popup
{
    /// <summary>
    /// Whether a waiting overlay is on screen; the overlay clears it when it starts closing.
    /// </summary>
    public static class WaitingPopup
    {
        public static bool IsBusy { get; set; }
    }
}
