/*
 * Classifies a scanned QR string by its prefix or URL content into an EQrCodeType, and keeps the
 * raw text as Code.
 */
using System;

namespace PriviMex.Util.QrCode
{
    public class SQrCode
    {
        public EQrCodeType Type { get; set; }
        public string Code { get; set; }

        public SQrCode(string request)
        {
            // A null request leaves Type at its default value and Code null, and IsValid then
            // reports false.
            if (request != null)
            {
                if (request.StartsWith("aula"))
                {
                    this.Type = EQrCodeType.Aula;
                }
                else if (request.StartsWith("login"))
                {
                    this.Type = EQrCodeType.Auth;
                }
                else
                {
                    // Text without "/qr" opens as a web view. "/qr" links are split by their type
                    // query, so ".../qr?type=5" gives Vr, and any other type falls back to
                    // WebView.
                    if (!request.Contains("/qr"))
                    {
                        this.Type = EQrCodeType.WebView;
                    }
                    else if (request.Contains("type=1"))
                    {
                        this.Type = EQrCodeType.Video;
                    }
                    else if (request.Contains("type=5"))
                    {
                        this.Type = EQrCodeType.Vr;
                    }
                    else
                    {
                        this.Type = EQrCodeType.WebView;
                    }
                }
            }
            this.Code = request;
        }

        public bool IsValid()
        {
            // Null, empty and whitespace-only codes are all invalid.
            if (!string.IsNullOrEmpty(this.Code) && !string.IsNullOrWhiteSpace(this.Code))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

    }
}
