namespace PriviMex.Droid.it.patente.mobilemgr
{
    using System.Web.Services;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name = "IDravofenMobileMgrExbinding", Namespace = "http://www.quizservice.example/mobile/2013/1/")]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(WSImage))]
    public class IDravofenMobileMgrExservice : System.Web.Services.Protocols.SoapHttpClientProtocol
    {

        private System.Threading.SendOrPostCallback GetImageExOperationCompleted;

        private System.Threading.SendOrPostCallback GetImageArrayOperationCompleted;

        private System.Threading.SendOrPostCallback GetIconArrayOperationCompleted;

        private System.Threading.SendOrPostCallback CreateAccountOperationCompleted;

        private System.Threading.SendOrPostCallback RegisterCodeOperationCompleted;

        private System.Threading.SendOrPostCallback CheckLoginOperationCompleted;

        private System.Threading.SendOrPostCallback Login2OperationCompleted;

        private System.Threading.SendOrPostCallback Login3OperationCompleted;

        private System.Threading.SendOrPostCallback GetMediaImageOperationCompleted;

        private System.Threading.SendOrPostCallback GetMediaUrlOperationCompleted;

        private System.Threading.SendOrPostCallback UpdMediaOperationCompleted;

        private System.Threading.SendOrPostCallback GetManPageOperationCompleted;

        private System.Threading.SendOrPostCallback UpdSchede2OperationCompleted;

        private System.Threading.SendOrPostCallback UpdData2OperationCompleted;

        private System.Threading.SendOrPostCallback SaveSchede2OperationCompleted;

        private System.Threading.SendOrPostCallback GetSkinOperationCompleted;

        private System.Threading.SendOrPostCallback RecuperoOperationCompleted;

        private System.Threading.SendOrPostCallback GetStats2OperationCompleted;

        private System.Threading.SendOrPostCallback LoadScheda2OperationCompleted;

        private System.Threading.SendOrPostCallback GetInfoListatiOperationCompleted;

        private System.Threading.SendOrPostCallback GetUrlOperationCompleted;

        private System.Threading.SendOrPostCallback CercaScuoleOperationCompleted;

        private System.Threading.SendOrPostCallback CercaScuoleExOperationCompleted;

        private System.Threading.SendOrPostCallback CercaScuoleProdottiOperationCompleted;

        private System.Threading.SendOrPostCallback GetAudioOperationCompleted;

        private System.Threading.SendOrPostCallback GetErrTraOperationCompleted;

        private System.Threading.SendOrPostCallback GetRipassoOperationCompleted;

        private System.Threading.SendOrPostCallback SaveNotificationDataOperationCompleted;

        private bool useDefaultCredentialsSetExplicitly;

        public IDravofenMobileMgrExservice()
        {
            this.Url = "https://api.quizservice.example/mobilemgrex.dll/soap/IDravofenMobileMgrEx";
            if ((this.IsLocalFileSystemWebService(this.Url) == true))
            {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else
            {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }

        public new string Url
        {
            get
            {
                return base.Url;
            }
            set
            {
                if ((((this.IsLocalFileSystemWebService(base.Url) == true)
                            && (this.useDefaultCredentialsSetExplicitly == false))
                            && (this.IsLocalFileSystemWebService(value) == false)))
                {
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }

        public new bool UseDefaultCredentials
        {
            get
            {
                return base.UseDefaultCredentials;
            }
            set
            {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }

        public event GetImageExCompletedEventHandler GetImageExCompleted;

        public event GetImageArrayCompletedEventHandler GetImageArrayCompleted;

        public event GetIconArrayCompletedEventHandler GetIconArrayCompleted;

        public event CreateAccountCompletedEventHandler CreateAccountCompleted;

        public event RegisterCodeCompletedEventHandler RegisterCodeCompleted;

        public event CheckLoginCompletedEventHandler CheckLoginCompleted;

        public event Login2CompletedEventHandler Login2Completed;

        public event Login3CompletedEventHandler Login3Completed;

        public event GetMediaImageCompletedEventHandler GetMediaImageCompleted;

        public event GetMediaUrlCompletedEventHandler GetMediaUrlCompleted;

        public event UpdMediaCompletedEventHandler UpdMediaCompleted;

        public event GetManPageCompletedEventHandler GetManPageCompleted;

        public event UpdSchede2CompletedEventHandler UpdSchede2Completed;

        public event UpdData2CompletedEventHandler UpdData2Completed;

        public event SaveSchede2CompletedEventHandler SaveSchede2Completed;

        public event GetSkinCompletedEventHandler GetSkinCompleted;

        public event RecuperoCompletedEventHandler RecuperoCompleted;

        public event GetStats2CompletedEventHandler GetStats2Completed;

        public event LoadScheda2CompletedEventHandler LoadScheda2Completed;

        public event GetInfoListatiCompletedEventHandler GetInfoListatiCompleted;

        public event GetUrlCompletedEventHandler GetUrlCompleted;

        public event CercaScuoleCompletedEventHandler CercaScuoleCompleted;

        public event CercaScuoleExCompletedEventHandler CercaScuoleExCompleted;

        public event CercaScuoleProdottiCompletedEventHandler CercaScuoleProdottiCompleted;

        public event GetAudioCompletedEventHandler GetAudioCompleted;

        public event GetErrTraCompletedEventHandler GetErrTraCompleted;

        public event GetRipassoCompletedEventHandler GetRipassoCompleted;

        public event SaveNotificationDataCompletedEventHandler SaveNotificationDataCompleted;

        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:WDravofenMobileMgr-IDravofenMobileMgrEx#GetImageEx", RequestNamespace = "urn:WDravofenMobileMgr-IDravofenMobileMgrEx", ResponseNamespace = "urn:WDravofenMobileMgr-IDravofenMobileMgrEx")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public WSImageRet GetImageEx(string key, uint idImage, uint idListato, uint size)
        {
            object[] results = this.Invoke("GetImageEx", new object[] {
                        key,
                        idImage,
                        idListato,
                        size});
            return ((WSImageRet)(results[0]));
        }

        public void GetImageExAsync(string key, uint idImage, uint idListato, uint size)
        {
            this.GetImageExAsync(key, idImage, idListato, size, null);
        }

        public void GetImageExAsync(string key, uint idImage, uint idListato, uint size, object userState)
        {
            if ((this.GetImageExOperationCompleted == null))
            {
                this.GetImageExOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetImageExOperationCompleted);
            }
            this.InvokeAsync("GetImageEx", new object[] {
                        key,
                        idImage,
                        idListato,
                        size}, this.GetImageExOperationCompleted, userState);
        }

        private void OnGetImageExOperationCompleted(object arg)
        {
            if ((this.GetImageExCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetImageExCompleted(this, new GetImageExCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:WDravofenMobileMgr-IDravofenMobileMgrEx#GetImageArray", RequestNamespace = "urn:WDravofenMobileMgr-IDravofenMobileMgrEx", ResponseNamespace = "urn:WDravofenMobileMgr-IDravofenMobileMgrEx")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public WSImageArrayRet GetImageArray(string key, int[] ids, uint idListato, uint size)
        {
            object[] results = this.Invoke("GetImageArray", new object[] {
                        key,
                        ids,
                        idListato,
                        size});
            return ((WSImageArrayRet)(results[0]));
        }

        public void GetImageArrayAsync(string key, int[] ids, uint idListato, uint size)
        {
            this.GetImageArrayAsync(key, ids, idListato, size, null);
        }

        public void GetImageArrayAsync(string key, int[] ids, uint idListato, uint size, object userState)
        {
            if ((this.GetImageArrayOperationCompleted == null))
            {
                this.GetImageArrayOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetImageArrayOperationCompleted);
            }
            this.InvokeAsync("GetImageArray", new object[] {
                        key,
                        ids,
                        idListato,
                        size}, this.GetImageArrayOperationCompleted, userState);
        }

        private void OnGetImageArrayOperationCompleted(object arg)
        {
            if ((this.GetImageArrayCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetImageArrayCompleted(this, new GetImageArrayCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:WDravofenMobileMgr-IDravofenMobileMgrEx#GetIconArray", RequestNamespace = "urn:WDravofenMobileMgr-IDravofenMobileMgrEx", ResponseNamespace = "urn:WDravofenMobileMgr-IDravofenMobileMgrEx")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public WSImageArrayRet GetIconArray(string key, int[] ids, uint idListato, uint lezioniArgomenti)
        {
            object[] results = this.Invoke("GetIconArray", new object[] {
                        key,
                        ids,
                        idListato,
                        lezioniArgomenti});
            return ((WSImageArrayRet)(results[0]));
        }

        public void GetIconArrayAsync(string key, int[] ids, uint idListato, uint lezioniArgomenti)
        {
            this.GetIconArrayAsync(key, ids, idListato, lezioniArgomenti, null);
        }

        public void GetIconArrayAsync(string key, int[] ids, uint idListato, uint lezioniArgomenti, object userState)
        {
            if ((this.GetIconArrayOperationCompleted == null))
            {
                this.GetIconArrayOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetIconArrayOperationCompleted);
            }
            this.InvokeAsync("GetIconArray", new object[] {
                        key,
                        ids,
                        idListato,
                        lezioniArgomenti}, this.GetIconArrayOperationCompleted, userState);
        }

        private void OnGetIconArrayOperationCompleted(object arg)
        {
            if ((this.GetIconArrayCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetIconArrayCompleted(this, new GetIconArrayCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:WDravofenMobileMgr-IDravofenMobileMgrEx#CreateAccount", RequestNamespace = "urn:WDravofenMobileMgr-IDravofenMobileMgrEx", ResponseNamespace = "urn:WDravofenMobileMgr-IDravofenMobileMgrEx")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public WSCreateAccountRet CreateAccount(string key, string user, string passwd, string email, string appVersion, string appID, string regID, uint notificationEnabled, string deviceInfo)
        {
            object[] results = this.Invoke("CreateAccount", new object[] {
                        key,
                        user,
                        passwd,
                        email,
                        appVersion,
                        appID,
                        regID,
                        notificationEnabled,
                        deviceInfo});
            return ((WSCreateAccountRet)(results[0]));
        }

        public void CreateAccountAsync(string key, string user, string passwd, string email, string appVersion, string appID, string regID, uint notificationEnabled, string deviceInfo)
        {
            this.CreateAccountAsync(key, user, passwd, email, appVersion, appID, regID, notificationEnabled, deviceInfo, null);
        }

        public void CreateAccountAsync(string key, string user, string passwd, string email, string appVersion, string appID, string regID, uint notificationEnabled, string deviceInfo, object userState)
        {
            if ((this.CreateAccountOperationCompleted == null))
            {
                this.CreateAccountOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCreateAccountOperationCompleted);
            }
            this.InvokeAsync("CreateAccount", new object[] {
                        key,
                        user,
                        passwd,
                        email,
                        appVersion,
                        appID,
                        regID,
                        notificationEnabled,
                        deviceInfo}, this.CreateAccountOperationCompleted, userState);
        }

        private void OnCreateAccountOperationCompleted(object arg)
        {
            if ((this.CreateAccountCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CreateAccountCompleted(this, new CreateAccountCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:WDravofenMobileMgr-IDravofenMobileMgrEx#RegisterCode", RequestNamespace = "urn:WDravofenMobileMgr-IDravofenMobileMgrEx", ResponseNamespace = "urn:WDravofenMobileMgr-IDravofenMobileMgrEx")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public WSRegistraCodiceRet RegisterCode(string key, uint IDCandidato, string code)
        {
            object[] results = this.Invoke("RegisterCode", new object[] {
                        key,
                        IDCandidato,
                        code});
            return ((WSRegistraCodiceRet)(results[0]));
        }

        public void RegisterCodeAsync(string key, uint IDCandidato, string code)
        {
            this.RegisterCodeAsync(key, IDCandidato, code, null);
        }

        public void RegisterCodeAsync(string key, uint IDCandidato, string code, object userState)
        {
            if ((this.RegisterCodeOperationCompleted == null))
            {
                this.RegisterCodeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRegisterCodeOperationCompleted);
            }
            this.InvokeAsync("RegisterCode", new object[] {
                        key,
                        IDCandidato,
                        code}, this.RegisterCodeOperationCompleted, userState);
        }

        private void OnRegisterCodeOperationCompleted(object arg)
        {
            if ((this.RegisterCodeCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RegisterCodeCompleted(this, new RegisterCodeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:WDravofenMobileMgr-IDravofenMobileMgrEx#CheckLogin", RequestNamespace = "urn:WDravofenMobileMgr-IDravofenMobileMgrEx", ResponseNamespace = "urn:WDravofenMobileMgr-IDravofenMobileMgrEx")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public WSCreateAccountRet CheckLogin(string key, string user)
        {
            object[] results = this.Invoke("CheckLogin", new object[] {
                        key,
                        user});
            return ((WSCreateAccountRet)(results[0]));
        }

        public void CheckLoginAsync(string key, string user)
        {
            this.CheckLoginAsync(key, user, null);
        }

        public void CheckLoginAsync(string key, string user, object userState)
        {
            if ((this.CheckLoginOperationCompleted == null))
            {
                this.CheckLoginOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCheckLoginOperationCompleted);
            }
            this.InvokeAsync("CheckLogin", new object[] {
                        key,
                        user}, this.CheckLoginOperationCompleted, userState);
        }

        private void OnCheckLoginOperationCompleted(object arg)
        {
            if ((this.CheckLoginCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CheckLoginCompleted(this, new CheckLoginCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:WDravofenMobileMgr-IDravofenMobileMgrEx#Login2", RequestNamespace = "urn:WDravofenMobileMgr-IDravofenMobileMgrEx", ResponseNamespace = "urn:WDravofenMobileMgr-IDravofenMobileMgrEx")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public WSLogin2Ret Login2(string key, string user, string passwd, uint IDQuizCasa, string deviceInfo)
        {
            object[] results = this.Invoke("Login2", new object[] {
                        key,
                        user,
                        passwd,
                        IDQuizCasa,
                        deviceInfo});
            return ((WSLogin2Ret)(results[0]));
        }

        public void Login2Async(string key, string user, string passwd, uint IDQuizCasa, string deviceInfo)
        {
            this.Login2Async(key, user, passwd, IDQuizCasa, deviceInfo, null);
        }

        public void Login2Async(string key, string user, string passwd, uint IDQuizCasa, string deviceInfo, object userState)
        {
            if ((this.Login2OperationCompleted == null))
            {
                this.Login2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnLogin2OperationCompleted);
            }
            this.InvokeAsync("Login2", new object[] {
                        key,
                        user,
                        passwd,
                        IDQuizCasa,
                        deviceInfo}, this.Login2OperationCompleted, userState);
        }

        private void OnLogin2OperationCompleted(object arg)
        {
            if ((this.Login2Completed != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.Login2Completed(this, new Login2CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:WDravofenMobileMgr-IDravofenMobileMgrEx#Login3", RequestNamespace = "urn:WDravofenMobileMgr-IDravofenMobileMgrEx", ResponseNamespace = "urn:WDravofenMobileMgr-IDravofenMobileMgrEx")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public WSLogin2Ret Login3(string key, string user, string passwd, uint IDQuizCasa, uint numListato, uint versioneListato, string appVersion, string appID, string regID, uint notificationEnabled, string deviceInfo)
        {
            object[] results = this.Invoke("Login3", new object[] {
                        key,
                        user,
                        passwd,
                        IDQuizCasa,
                        numListato,
                        versioneListato,
                        appVersion,
                        appID,
                        regID,
                        notificationEnabled,
                        deviceInfo});
            return ((WSLogin2Ret)(results[0]));
        }

        public void Login3Async(string key, string user, string passwd, uint IDQuizCasa, uint numListato, uint versioneListato, string appVersion, string appID, string regID, uint notificationEnabled, string deviceInfo)
        {
            this.Login3Async(key, user, passwd, IDQuizCasa, numListato, versioneListato, appVersion, appID, regID, notificationEnabled, deviceInfo, null);
        }

        public void Login3Async(string key, string user, string passwd, uint IDQuizCasa, uint numListato, uint versioneListato, string appVersion, string appID, string regID, uint notificationEnabled, string deviceInfo, object userState)
        {
            if ((this.Login3OperationCompleted == null))
            {
                this.Login3OperationCompleted = new System.Threading.SendOrPostCallback(this.OnLogin3OperationCompleted);
            }
            this.InvokeAsync("Login3", new object[] {
                        key,
                        user,
                        passwd,
                        IDQuizCasa,
                        numListato,
                        versioneListato,
                        appVersion,
                        appID,
                        regID,
                        notificationEnabled,
                        deviceInfo}, this.Login3OperationCompleted, userState);
        }

        private void OnLogin3OperationCompleted(object arg)
        {
            if ((this.Login3Completed != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.Login3Completed(this, new Login3CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:WDravofenMobileMgr-IDravofenMobileMgrEx#GetMediaImage", RequestNamespace = "urn:WDravofenMobileMgr-IDravofenMobileMgrEx", ResponseNamespace = "urn:WDravofenMobileMgr-IDravofenMobileMgrEx")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public WSImageRet GetMediaImage(string key, uint idVideoMedia, uint size)
        {
            object[] results = this.Invoke("GetMediaImage", new object[] {
                        key,
                        idVideoMedia,
                        size});
            return ((WSImageRet)(results[0]));
        }

        public void GetMediaImageAsync(string key, uint idVideoMedia, uint size)
        {
            this.GetMediaImageAsync(key, idVideoMedia, size, null);
        }

        public void GetMediaImageAsync(string key, uint idVideoMedia, uint size, object userState)
        {
            if ((this.GetMediaImageOperationCompleted == null))
            {
                this.GetMediaImageOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetMediaImageOperationCompleted);
            }
            this.InvokeAsync("GetMediaImage", new object[] {
                        key,
                        idVideoMedia,
                        size}, this.GetMediaImageOperationCompleted, userState);
        }

        private void OnGetMediaImageOperationCompleted(object arg)
        {
            if ((this.GetMediaImageCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetMediaImageCompleted(this, new GetMediaImageCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:WDravofenMobileMgr-IDravofenMobileMgrEx#GetMediaUrl", RequestNamespace = "urn:WDravofenMobileMgr-IDravofenMobileMgrEx", ResponseNamespace = "urn:WDravofenMobileMgr-IDravofenMobileMgrEx")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public WSUrlRet GetMediaUrl(string key, uint idVideoMedia, bool mode)
        {
            object[] results = this.Invoke("GetMediaUrl", new object[] {
                        key,
                        idVideoMedia,
                        mode});
            return ((WSUrlRet)(results[0]));
        }

        public void GetMediaUrlAsync(string key, uint idVideoMedia, bool mode)
        {
            this.GetMediaUrlAsync(key, idVideoMedia, mode, null);
        }

        public void GetMediaUrlAsync(string key, uint idVideoMedia, bool mode, object userState)
        {
            if ((this.GetMediaUrlOperationCompleted == null))
            {
                this.GetMediaUrlOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetMediaUrlOperationCompleted);
            }
            this.InvokeAsync("GetMediaUrl", new object[] {
                        key,
                        idVideoMedia,
                        mode}, this.GetMediaUrlOperationCompleted, userState);
        }

        private void OnGetMediaUrlOperationCompleted(object arg)
        {
            if ((this.GetMediaUrlCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetMediaUrlCompleted(this, new GetMediaUrlCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:WDravofenMobileMgr-IDravofenMobileMgrEx#UpdMedia", RequestNamespace = "urn:WDravofenMobileMgr-IDravofenMobileMgrEx", ResponseNamespace = "urn:WDravofenMobileMgr-IDravofenMobileMgrEx")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public WSJSONDataRet UpdMedia(string key, uint IDCandidato, uint IDQuizCasa, bool demoMode)
        {
            object[] results = this.Invoke("UpdMedia", new object[] {
                        key,
                        IDCandidato,
                        IDQuizCasa,
                        demoMode});
            return ((WSJSONDataRet)(results[0]));
        }

        public void UpdMediaAsync(string key, uint IDCandidato, uint IDQuizCasa, bool demoMode)
        {
            this.UpdMediaAsync(key, IDCandidato, IDQuizCasa, demoMode, null);
        }

        public void UpdMediaAsync(string key, uint IDCandidato, uint IDQuizCasa, bool demoMode, object userState)
        {
            if ((this.UpdMediaOperationCompleted == null))
            {
                this.UpdMediaOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdMediaOperationCompleted);
            }
            this.InvokeAsync("UpdMedia", new object[] {
                        key,
                        IDCandidato,
                        IDQuizCasa,
                        demoMode}, this.UpdMediaOperationCompleted, userState);
        }

        private void OnUpdMediaOperationCompleted(object arg)
        {
            if ((this.UpdMediaCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UpdMediaCompleted(this, new UpdMediaCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:WDravofenMobileMgr-IDravofenMobileMgrEx#GetManPage", RequestNamespace = "urn:WDravofenMobileMgr-IDravofenMobileMgrEx", ResponseNamespace = "urn:WDravofenMobileMgr-IDravofenMobileMgrEx")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public WSJSONDataRet GetManPage(string key, uint ids_lw, uint ids_lhw, uint idqe, uint kid, uint idqz, uint lang)
        {
            object[] results = this.Invoke("GetManPage", new object[] {
                        key,
                        ids_lw,
                        ids_lhw,
                        idqe,
                        kid,
                        idqz,
                        lang});
            return ((WSJSONDataRet)(results[0]));
        }

        public void GetManPageAsync(string key, uint ids_lw, uint ids_lhw, uint idqe, uint kid, uint idqz, uint lang)
        {
            this.GetManPageAsync(key, ids_lw, ids_lhw, idqe, kid, idqz, lang, null);
        }

        public void GetManPageAsync(string key, uint ids_lw, uint ids_lhw, uint idqe, uint kid, uint idqz, uint lang, object userState)
        {
            if ((this.GetManPageOperationCompleted == null))
            {
                this.GetManPageOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetManPageOperationCompleted);
            }
            this.InvokeAsync("GetManPage", new object[] {
                        key,
                        ids_lw,
                        ids_lhw,
                        idqe,
                        kid,
                        idqz,
                        lang}, this.GetManPageOperationCompleted, userState);
        }

        private void OnGetManPageOperationCompleted(object arg)
        {
            if ((this.GetManPageCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetManPageCompleted(this, new GetManPageCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:WDravofenMobileMgr-IDravofenMobileMgrEx#UpdSchede2", RequestNamespace = "urn:WDravofenMobileMgr-IDravofenMobileMgrEx", ResponseNamespace = "urn:WDravofenMobileMgr-IDravofenMobileMgrEx")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public WSJSONDataRet UpdSchede2(string key, uint IDCandidato, uint IDQuizCasa, string appVersion)
        {
            object[] results = this.Invoke("UpdSchede2", new object[] {
                        key,
                        IDCandidato,
                        IDQuizCasa,
                        appVersion});
            return ((WSJSONDataRet)(results[0]));
        }

        public void UpdSchede2Async(string key, uint IDCandidato, uint IDQuizCasa, string appVersion)
        {
            this.UpdSchede2Async(key, IDCandidato, IDQuizCasa, appVersion, null);
        }

        public void UpdSchede2Async(string key, uint IDCandidato, uint IDQuizCasa, string appVersion, object userState)
        {
            if ((this.UpdSchede2OperationCompleted == null))
            {
                this.UpdSchede2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdSchede2OperationCompleted);
            }
            this.InvokeAsync("UpdSchede2", new object[] {
                        key,
                        IDCandidato,
                        IDQuizCasa,
                        appVersion}, this.UpdSchede2OperationCompleted, userState);
        }

        private void OnUpdSchede2OperationCompleted(object arg)
        {
            if ((this.UpdSchede2Completed != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UpdSchede2Completed(this, new UpdSchede2CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:WDravofenMobileMgr-IDravofenMobileMgrEx#UpdData2", RequestNamespace = "urn:WDravofenMobileMgr-IDravofenMobileMgrEx", ResponseNamespace = "urn:WDravofenMobileMgr-IDravofenMobileMgrEx")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public WSJSONDataRet UpdData2(string key, uint IDCandidato, uint IDQuizCasa, uint lang)
        {
            object[] results = this.Invoke("UpdData2", new object[] {
                        key,
                        IDCandidato,
                        IDQuizCasa,
                        lang});
            return ((WSJSONDataRet)(results[0]));
        }

        public void UpdData2Async(string key, uint IDCandidato, uint IDQuizCasa, uint lang)
        {
            this.UpdData2Async(key, IDCandidato, IDQuizCasa, lang, null);
        }

        public void UpdData2Async(string key, uint IDCandidato, uint IDQuizCasa, uint lang, object userState)
        {
            if ((this.UpdData2OperationCompleted == null))
            {
                this.UpdData2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdData2OperationCompleted);
            }
            this.InvokeAsync("UpdData2", new object[] {
                        key,
                        IDCandidato,
                        IDQuizCasa,
                        lang}, this.UpdData2OperationCompleted, userState);
        }

        private void OnUpdData2OperationCompleted(object arg)
        {
            if ((this.UpdData2Completed != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UpdData2Completed(this, new UpdData2CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:WDravofenMobileMgr-IDravofenMobileMgrEx#SaveSchede2", RequestNamespace = "urn:WDravofenMobileMgr-IDravofenMobileMgrEx", ResponseNamespace = "urn:WDravofenMobileMgr-IDravofenMobileMgrEx")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public WSRetData SaveSchede2(string key, uint IDCandidato, uint IDQuizCasa, string jSchede)
        {
            object[] results = this.Invoke("SaveSchede2", new object[] {
                        key,
                        IDCandidato,
                        IDQuizCasa,
                        jSchede});
            return ((WSRetData)(results[0]));
        }

        public void SaveSchede2Async(string key, uint IDCandidato, uint IDQuizCasa, string jSchede)
        {
            this.SaveSchede2Async(key, IDCandidato, IDQuizCasa, jSchede, null);
        }

        public void SaveSchede2Async(string key, uint IDCandidato, uint IDQuizCasa, string jSchede, object userState)
        {
            if ((this.SaveSchede2OperationCompleted == null))
            {
                this.SaveSchede2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnSaveSchede2OperationCompleted);
            }
            this.InvokeAsync("SaveSchede2", new object[] {
                        key,
                        IDCandidato,
                        IDQuizCasa,
                        jSchede}, this.SaveSchede2OperationCompleted, userState);
        }

        private void OnSaveSchede2OperationCompleted(object arg)
        {
            if ((this.SaveSchede2Completed != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SaveSchede2Completed(this, new SaveSchede2CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:WDravofenMobileMgr-IDravofenMobileMgrEx#GetSkin", RequestNamespace = "urn:WDravofenMobileMgr-IDravofenMobileMgrEx", ResponseNamespace = "urn:WDravofenMobileMgr-IDravofenMobileMgrEx")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public WSAutoDataRet GetSkin(string key, uint IDCandidato, uint IDAutoscuola)
        {
            object[] results = this.Invoke("GetSkin", new object[] {
                        key,
                        IDCandidato,
                        IDAutoscuola});
            return ((WSAutoDataRet)(results[0]));
        }

        public void GetSkinAsync(string key, uint IDCandidato, uint IDAutoscuola)
        {
            this.GetSkinAsync(key, IDCandidato, IDAutoscuola, null);
        }

        public void GetSkinAsync(string key, uint IDCandidato, uint IDAutoscuola, object userState)
        {
            if ((this.GetSkinOperationCompleted == null))
            {
                this.GetSkinOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetSkinOperationCompleted);
            }
            this.InvokeAsync("GetSkin", new object[] {
                        key,
                        IDCandidato,
                        IDAutoscuola}, this.GetSkinOperationCompleted, userState);
        }

        private void OnGetSkinOperationCompleted(object arg)
        {
            if ((this.GetSkinCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetSkinCompleted(this, new GetSkinCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:WDravofenMobileMgr-IDravofenMobileMgrEx#Recupero", RequestNamespace = "urn:WDravofenMobileMgr-IDravofenMobileMgrEx", ResponseNamespace = "urn:WDravofenMobileMgr-IDravofenMobileMgrEx")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public WSRetData Recupero(string key, string user, string email)
        {
            object[] results = this.Invoke("Recupero", new object[] {
                        key,
                        user,
                        email});
            return ((WSRetData)(results[0]));
        }

        public void RecuperoAsync(string key, string user, string email)
        {
            this.RecuperoAsync(key, user, email, null);
        }

        public void RecuperoAsync(string key, string user, string email, object userState)
        {
            if ((this.RecuperoOperationCompleted == null))
            {
                this.RecuperoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRecuperoOperationCompleted);
            }
            this.InvokeAsync("Recupero", new object[] {
                        key,
                        user,
                        email}, this.RecuperoOperationCompleted, userState);
        }

        private void OnRecuperoOperationCompleted(object arg)
        {
            if ((this.RecuperoCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RecuperoCompleted(this, new RecuperoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:WDravofenMobileMgr-IDravofenMobileMgrEx#GetStats2", RequestNamespace = "urn:WDravofenMobileMgr-IDravofenMobileMgrEx", ResponseNamespace = "urn:WDravofenMobileMgr-IDravofenMobileMgrEx")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public WSJSONDataRet GetStats2(string key, uint IDCandidato, uint IDQuizCasa)
        {
            object[] results = this.Invoke("GetStats2", new object[] {
                        key,
                        IDCandidato,
                        IDQuizCasa});
            return ((WSJSONDataRet)(results[0]));
        }

        public void GetStats2Async(string key, uint IDCandidato, uint IDQuizCasa)
        {
            this.GetStats2Async(key, IDCandidato, IDQuizCasa, null);
        }

        public void GetStats2Async(string key, uint IDCandidato, uint IDQuizCasa, object userState)
        {
            if ((this.GetStats2OperationCompleted == null))
            {
                this.GetStats2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetStats2OperationCompleted);
            }
            this.InvokeAsync("GetStats2", new object[] {
                        key,
                        IDCandidato,
                        IDQuizCasa}, this.GetStats2OperationCompleted, userState);
        }

        private void OnGetStats2OperationCompleted(object arg)
        {
            if ((this.GetStats2Completed != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetStats2Completed(this, new GetStats2CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:WDravofenMobileMgr-IDravofenMobileMgrEx#LoadScheda2", RequestNamespace = "urn:WDravofenMobileMgr-IDravofenMobileMgrEx", ResponseNamespace = "urn:WDravofenMobileMgr-IDravofenMobileMgrEx")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public WSJSONDataRet LoadScheda2(string key, uint IDCandidato, uint IDQuizCasa, uint idh, uint idl)
        {
            object[] results = this.Invoke("LoadScheda2", new object[] {
                        key,
                        IDCandidato,
                        IDQuizCasa,
                        idh,
                        idl});
            return ((WSJSONDataRet)(results[0]));
        }

        public void LoadScheda2Async(string key, uint IDCandidato, uint IDQuizCasa, uint idh, uint idl)
        {
            this.LoadScheda2Async(key, IDCandidato, IDQuizCasa, idh, idl, null);
        }

        public void LoadScheda2Async(string key, uint IDCandidato, uint IDQuizCasa, uint idh, uint idl, object userState)
        {
            if ((this.LoadScheda2OperationCompleted == null))
            {
                this.LoadScheda2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnLoadScheda2OperationCompleted);
            }
            this.InvokeAsync("LoadScheda2", new object[] {
                        key,
                        IDCandidato,
                        IDQuizCasa,
                        idh,
                        idl}, this.LoadScheda2OperationCompleted, userState);
        }

        private void OnLoadScheda2OperationCompleted(object arg)
        {
            if ((this.LoadScheda2Completed != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.LoadScheda2Completed(this, new LoadScheda2CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:WDravofenMobileMgr-IDravofenMobileMgrEx#GetInfoListati", RequestNamespace = "urn:WDravofenMobileMgr-IDravofenMobileMgrEx", ResponseNamespace = "urn:WDravofenMobileMgr-IDravofenMobileMgrEx")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public WSJSONDataRet GetInfoListati(string key)
        {
            object[] results = this.Invoke("GetInfoListati", new object[] {
                        key});
            return ((WSJSONDataRet)(results[0]));
        }

        public void GetInfoListatiAsync(string key)
        {
            this.GetInfoListatiAsync(key, null);
        }

        public void GetInfoListatiAsync(string key, object userState)
        {
            if ((this.GetInfoListatiOperationCompleted == null))
            {
                this.GetInfoListatiOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetInfoListatiOperationCompleted);
            }
            this.InvokeAsync("GetInfoListati", new object[] {
                        key}, this.GetInfoListatiOperationCompleted, userState);
        }

        private void OnGetInfoListatiOperationCompleted(object arg)
        {
            if ((this.GetInfoListatiCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetInfoListatiCompleted(this, new GetInfoListatiCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:WDravofenMobileMgr-IDravofenMobileMgrEx#GetUrl", RequestNamespace = "urn:WDravofenMobileMgr-IDravofenMobileMgrEx", ResponseNamespace = "urn:WDravofenMobileMgr-IDravofenMobileMgrEx")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public WSUrlRet GetUrl(string key, uint idImage, uint idListato, bool mode, int lang)
        {
            object[] results = this.Invoke("GetUrl", new object[] {
                        key,
                        idImage,
                        idListato,
                        mode,
                        lang});
            return ((WSUrlRet)(results[0]));
        }

        public void GetUrlAsync(string key, uint idImage, uint idListato, bool mode, int lang)
        {
            this.GetUrlAsync(key, idImage, idListato, mode, lang, null);
        }

        public void GetUrlAsync(string key, uint idImage, uint idListato, bool mode, int lang, object userState)
        {
            if ((this.GetUrlOperationCompleted == null))
            {
                this.GetUrlOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetUrlOperationCompleted);
            }
            this.InvokeAsync("GetUrl", new object[] {
                        key,
                        idImage,
                        idListato,
                        mode,
                        lang}, this.GetUrlOperationCompleted, userState);
        }

        private void OnGetUrlOperationCompleted(object arg)
        {
            if ((this.GetUrlCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetUrlCompleted(this, new GetUrlCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:WDravofenMobileMgr-IDravofenMobileMgrEx#CercaScuole", RequestNamespace = "urn:WDravofenMobileMgr-IDravofenMobileMgrEx", ResponseNamespace = "urn:WDravofenMobileMgr-IDravofenMobileMgrEx")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public WSAutoDataArrayRet CercaScuole(string key, uint kid, int ULat, int ULong, uint subkid)
        {
            object[] results = this.Invoke("CercaScuole", new object[] {
                        key,
                        kid,
                        ULat,
                        ULong,
                        subkid});
            return ((WSAutoDataArrayRet)(results[0]));
        }

        public void CercaScuoleAsync(string key, uint kid, int ULat, int ULong, uint subkid)
        {
            this.CercaScuoleAsync(key, kid, ULat, ULong, subkid, null);
        }

        public void CercaScuoleAsync(string key, uint kid, int ULat, int ULong, uint subkid, object userState)
        {
            if ((this.CercaScuoleOperationCompleted == null))
            {
                this.CercaScuoleOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCercaScuoleOperationCompleted);
            }
            this.InvokeAsync("CercaScuole", new object[] {
                        key,
                        kid,
                        ULat,
                        ULong,
                        subkid}, this.CercaScuoleOperationCompleted, userState);
        }

        private void OnCercaScuoleOperationCompleted(object arg)
        {
            if ((this.CercaScuoleCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CercaScuoleCompleted(this, new CercaScuoleCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:WDravofenMobileMgr-IDravofenMobileMgrEx#CercaScuoleEx", RequestNamespace = "urn:WDravofenMobileMgr-IDravofenMobileMgrEx", ResponseNamespace = "urn:WDravofenMobileMgr-IDravofenMobileMgrEx")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public WSAutoDataArrayRet CercaScuoleEx(string key, uint kid, int ULat, int ULong, int dist, int limit, uint subkid)
        {
            object[] results = this.Invoke("CercaScuoleEx", new object[] {
                        key,
                        kid,
                        ULat,
                        ULong,
                        dist,
                        limit,
                        subkid});
            return ((WSAutoDataArrayRet)(results[0]));
        }

        public void CercaScuoleExAsync(string key, uint kid, int ULat, int ULong, int dist, int limit, uint subkid)
        {
            this.CercaScuoleExAsync(key, kid, ULat, ULong, dist, limit, subkid, null);
        }

        public void CercaScuoleExAsync(string key, uint kid, int ULat, int ULong, int dist, int limit, uint subkid, object userState)
        {
            if ((this.CercaScuoleExOperationCompleted == null))
            {
                this.CercaScuoleExOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCercaScuoleExOperationCompleted);
            }
            this.InvokeAsync("CercaScuoleEx", new object[] {
                        key,
                        kid,
                        ULat,
                        ULong,
                        dist,
                        limit,
                        subkid}, this.CercaScuoleExOperationCompleted, userState);
        }

        private void OnCercaScuoleExOperationCompleted(object arg)
        {
            if ((this.CercaScuoleExCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CercaScuoleExCompleted(this, new CercaScuoleExCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:WDravofenMobileMgr-IDravofenMobileMgrEx#CercaScuoleProdotti", RequestNamespace = "urn:WDravofenMobileMgr-IDravofenMobileMgrEx", ResponseNamespace = "urn:WDravofenMobileMgr-IDravofenMobileMgrEx")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public WSAutoDataArrayRet CercaScuoleProdotti(string key, int[] prodotti, int ULat, int ULong, int dist, int limit)
        {
            object[] results = this.Invoke("CercaScuoleProdotti", new object[] {
                        key,
                        prodotti,
                        ULat,
                        ULong,
                        dist,
                        limit});
            return ((WSAutoDataArrayRet)(results[0]));
        }

        public void CercaScuoleProdottiAsync(string key, int[] prodotti, int ULat, int ULong, int dist, int limit)
        {
            this.CercaScuoleProdottiAsync(key, prodotti, ULat, ULong, dist, limit, null);
        }

        public void CercaScuoleProdottiAsync(string key, int[] prodotti, int ULat, int ULong, int dist, int limit, object userState)
        {
            if ((this.CercaScuoleProdottiOperationCompleted == null))
            {
                this.CercaScuoleProdottiOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCercaScuoleProdottiOperationCompleted);
            }
            this.InvokeAsync("CercaScuoleProdotti", new object[] {
                        key,
                        prodotti,
                        ULat,
                        ULong,
                        dist,
                        limit}, this.CercaScuoleProdottiOperationCompleted, userState);
        }

        private void OnCercaScuoleProdottiOperationCompleted(object arg)
        {
            if ((this.CercaScuoleProdottiCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CercaScuoleProdottiCompleted(this, new CercaScuoleProdottiCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:WDravofenMobileMgr-IDravofenMobileMgrEx#GetAudio", RequestNamespace = "urn:WDravofenMobileMgr-IDravofenMobileMgrEx", ResponseNamespace = "urn:WDravofenMobileMgr-IDravofenMobileMgrEx")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public WSAudioRet GetAudio(string key, uint kid, uint id, uint tipo, uint lang)
        {
            object[] results = this.Invoke("GetAudio", new object[] {
                        key,
                        kid,
                        id,
                        tipo,
                        lang});
            return ((WSAudioRet)(results[0]));
        }

        public void GetAudioAsync(string key, uint kid, uint id, uint tipo, uint lang)
        {
            this.GetAudioAsync(key, kid, id, tipo, lang, null);
        }

        public void GetAudioAsync(string key, uint kid, uint id, uint tipo, uint lang, object userState)
        {
            if ((this.GetAudioOperationCompleted == null))
            {
                this.GetAudioOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAudioOperationCompleted);
            }
            this.InvokeAsync("GetAudio", new object[] {
                        key,
                        kid,
                        id,
                        tipo,
                        lang}, this.GetAudioOperationCompleted, userState);
        }

        private void OnGetAudioOperationCompleted(object arg)
        {
            if ((this.GetAudioCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAudioCompleted(this, new GetAudioCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:WDravofenMobileMgr-IDravofenMobileMgrEx#GetErrTra", RequestNamespace = "urn:WDravofenMobileMgr-IDravofenMobileMgrEx", ResponseNamespace = "urn:WDravofenMobileMgr-IDravofenMobileMgrEx")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public WSErrTra GetErrTra(string key, uint id, uint kid, uint tipo, uint lang)
        {
            object[] results = this.Invoke("GetErrTra", new object[] {
                        key,
                        id,
                        kid,
                        tipo,
                        lang});
            return ((WSErrTra)(results[0]));
        }

        public void GetErrTraAsync(string key, uint id, uint kid, uint tipo, uint lang)
        {
            this.GetErrTraAsync(key, id, kid, tipo, lang, null);
        }

        public void GetErrTraAsync(string key, uint id, uint kid, uint tipo, uint lang, object userState)
        {
            if ((this.GetErrTraOperationCompleted == null))
            {
                this.GetErrTraOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetErrTraOperationCompleted);
            }
            this.InvokeAsync("GetErrTra", new object[] {
                        key,
                        id,
                        kid,
                        tipo,
                        lang}, this.GetErrTraOperationCompleted, userState);
        }

        private void OnGetErrTraOperationCompleted(object arg)
        {
            if ((this.GetErrTraCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetErrTraCompleted(this, new GetErrTraCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:WDravofenMobileMgr-IDravofenMobileMgrEx#GetRipasso", RequestNamespace = "urn:WDravofenMobileMgr-IDravofenMobileMgrEx", ResponseNamespace = "urn:WDravofenMobileMgr-IDravofenMobileMgrEx")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public WSJSONDataRet GetRipasso(string key, uint IDCandidato, uint IDQuizCasa, uint IDCorso, int[] lezioniArgomenti, string jQuiz)
        {
            object[] results = this.Invoke("GetRipasso", new object[] {
                        key,
                        IDCandidato,
                        IDQuizCasa,
                        IDCorso,
                        lezioniArgomenti,
                        jQuiz});
            return ((WSJSONDataRet)(results[0]));
        }

        public void GetRipassoAsync(string key, uint IDCandidato, uint IDQuizCasa, uint IDCorso, int[] lezioniArgomenti, string jQuiz)
        {
            this.GetRipassoAsync(key, IDCandidato, IDQuizCasa, IDCorso, lezioniArgomenti, jQuiz, null);
        }

        public void GetRipassoAsync(string key, uint IDCandidato, uint IDQuizCasa, uint IDCorso, int[] lezioniArgomenti, string jQuiz, object userState)
        {
            if ((this.GetRipassoOperationCompleted == null))
            {
                this.GetRipassoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetRipassoOperationCompleted);
            }
            this.InvokeAsync("GetRipasso", new object[] {
                        key,
                        IDCandidato,
                        IDQuizCasa,
                        IDCorso,
                        lezioniArgomenti,
                        jQuiz}, this.GetRipassoOperationCompleted, userState);
        }

        private void OnGetRipassoOperationCompleted(object arg)
        {
            if ((this.GetRipassoCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetRipassoCompleted(this, new GetRipassoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:WDravofenMobileMgr-IDravofenMobileMgrEx#SaveNotificationData", RequestNamespace = "urn:WDravofenMobileMgr-IDravofenMobileMgrEx", ResponseNamespace = "urn:WDravofenMobileMgr-IDravofenMobileMgrEx")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public WSRetData SaveNotificationData(string key, uint IDCandidato, string appVersion, string appID, string regID, uint notificationEnabled, string deviceInfo)
        {
            object[] results = this.Invoke("SaveNotificationData", new object[] {
                        key,
                        IDCandidato,
                        appVersion,
                        appID,
                        regID,
                        notificationEnabled,
                        deviceInfo});
            return ((WSRetData)(results[0]));
        }

        public void SaveNotificationDataAsync(string key, uint IDCandidato, string appVersion, string appID, string regID, uint notificationEnabled, string deviceInfo)
        {
            this.SaveNotificationDataAsync(key, IDCandidato, appVersion, appID, regID, notificationEnabled, deviceInfo, null);
        }

        public void SaveNotificationDataAsync(string key, uint IDCandidato, string appVersion, string appID, string regID, uint notificationEnabled, string deviceInfo, object userState)
        {
            if ((this.SaveNotificationDataOperationCompleted == null))
            {
                this.SaveNotificationDataOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSaveNotificationDataOperationCompleted);
            }
            this.InvokeAsync("SaveNotificationData", new object[] {
                        key,
                        IDCandidato,
                        appVersion,
                        appID,
                        regID,
                        notificationEnabled,
                        deviceInfo}, this.SaveNotificationDataOperationCompleted, userState);
        }

        private void OnSaveNotificationDataOperationCompleted(object arg)
        {
            if ((this.SaveNotificationDataCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SaveNotificationDataCompleted(this, new SaveNotificationDataCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        public new void CancelAsync(object userState)
        {
            base.CancelAsync(userState);
        }

        private bool IsLocalFileSystemWebService(string url)
        {
            if (((url == null)
                        || (url == string.Empty)))
            {
                return false;
            }
            System.Uri wsUri = new System.Uri(url);
            if (((wsUri.Port >= 1024)
                        && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0)))
            {
                return true;
            }
            return false;
        }
    }
}
