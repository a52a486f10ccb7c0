/*
 * Holds the raw image bytes and the avatar service for a cropping page shown on a black
 * background; the constructor sets neither DidCrop nor RefreshAction, leaving both at their
 * defaults.
 */
using System;
using PriviMex.Avatar;
using PriviMex.Pages;
using Xamarin.Forms;

namespace PriviMex.Views
{
    public class CropPage : BasePage
    {
        public Action RefreshAction;
        public bool DidCrop;


        public byte[] Image;

        public IAvatarService AvatarService;

        public CropPage(byte[] imageAsByte, IAvatarService avatarService)
        {
            BackgroundColor = Color.Black;
            Image = imageAsByte;
            Title = "Ritaglia Immagine";
            AvatarService = avatarService;
        }
    }
}
