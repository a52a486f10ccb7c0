namespace PriviMex.Droid
{
    /// <summary>
    /// The 360° video player view of the app: the player itself is S360VideoPlayerActivity,
    /// which hosts the Google VR VrVideoView from Resource.Layout.ActivityS360VideoPlayer.
    /// </summary>
    public static class S360VideoPlayerView
    {
    }
}
