// Stand-in for the MobileMgrEx SOAP endpoint (mobilemgrex.dll/soap/IDravofenMobileMgrEx): RPC/encoded SOAP 1.1 envelopes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace PriviMex.StubServer
{
    /// <summary>
    /// The operations the app's proxies call, with the proxies' parameter names and types; the SOAP
    /// layer reads requests and writes answers from these signatures.
    /// </summary>
    public interface IMobileMgrEx
    {
        WSCreateAccountRet CreateAccount(string key, string user, string passwd, string email, string appVersion, string appID, string regID, uint notificationEnabled, string deviceInfo);
        WSRegistraCodiceRet RegisterCode(string key, uint IDCandidato, string code);
        WSCreateAccountRet CheckLogin(string key, string user);
        WSLogin2Ret Login2(string key, string user, string passwd, uint IDQuizCasa, string deviceInfo);
        WSLogin2Ret Login3(string key, string user, string passwd, uint IDQuizCasa, uint numListato, uint versioneListato, string appVersion, string appID, string regID, uint notificationEnabled, string deviceInfo);
        WSJSONDataRet UpdMedia(string key, uint IDCandidato, uint IDQuizCasa, bool demoMode);
        WSJSONDataRet GetManPage(string key, uint ids_lw, uint ids_lhw, uint idqe, uint kid, uint idqz, uint lang);
        WSJSONDataRet UpdSchede2(string key, uint IDCandidato, uint IDQuizCasa, string appVersion);
        WSJSONDataRet UpdData2(string key, uint IDCandidato, uint IDQuizCasa, uint lang);
        WSRetData SaveSchede2(string key, uint IDCandidato, uint IDQuizCasa, string jSchede);
        WSAutoDataRet GetSkin(string key, uint IDCandidato, uint IDAutoscuola);
        WSRetData Recupero(string key, string user, string email);
        WSJSONDataRet GetStats2(string key, uint IDCandidato, uint IDQuizCasa);
        WSJSONDataRet LoadScheda2(string key, uint IDCandidato, uint IDQuizCasa, uint idh, uint idl);
        WSJSONDataRet GetInfoListati(string key);
        WSUrlRet GetUrl(string key, uint idImage, uint idListato, bool mode, int lang);
        WSAutoDataArrayRet CercaScuoleProdotti(string key, int[] prodotti, int ULat, int ULong, int dist, int limit);
        WSAudioRet GetAudio(string key, uint kid, uint id, uint tipo, uint lang);
        WSErrTra GetErrTra(string key, uint id, uint kid, uint tipo, uint lang);
        WSJSONDataRet GetRipasso(string key, uint IDCandidato, uint IDQuizCasa, uint IDCorso, int[] lezioniArgomenti, string jQuiz);
        WSRetData SaveNotificationData(string key, uint IDCandidato, string appVersion, string appID, string regID, uint notificationEnabled, string deviceInfo);
    }

    // The encoded types, named and placed as the app's generated proxy types are.
    [SoapType("WSRetData", "urn:WDravofenMobileMgr")] public class WSRetData { public uint ErrorNo; public string ErrorText; }
    [SoapType("WSJSONDataRet", "urn:WDravofenMobileMgr")] public class WSJSONDataRet { public string JSONData; public WSRetData ReturnValue; }
    [SoapType("WSLsttData", "urn:WDravofenMobileMgr")] public class WSLsttData { public uint ListId, VerData, ListType, ListPlugin; public int[] Lingue; public uint LastVerData; public string Descr; }
    [SoapType("WSCodiceQuiz", "urn:WDravofenMobileMgr")] public class WSCodiceQuiz { public uint IDCodice; public string Codice, Name; public uint Ripete, MaxLibere, Kid; public byte[] SchedeMask; }
    [SoapType("WSLogin2Ret", "urn:WDravofenMobileMgr")] public class WSLogin2Ret { public WSRetData ReturnValue; public uint IDCandidato; public WSLsttData DatiListato; public WSCodiceQuiz[] CodiciCandidato; public uint IDAutoscuola; public string IDMulti; }
    [SoapType("WSRegistraCodiceRet", "urn:WDravofenMobileMgr")] public class WSRegistraCodiceRet { public WSRetData ReturnValue; public WSLsttData DatiListato; public WSCodiceQuiz Codice; public uint IDAutoscuola; public string IDMulti; }
    [SoapType("WSCreateAccountRet", "urn:WDravofenMobileMgr")] public class WSCreateAccountRet { public uint IDCandidato; public string Suggest; public WSRetData ReturnValue; }
    [SoapType("WSAutoDataRet", "urn:WDravofenMobileMgr")] public class WSAutoDataRet { public WSRetData ReturnValue; public uint Id; public string Nome, Indirizzo, Localita, PV, Email, Telefono, WWW, Photos, SkinUrl; public uint ChatMode; public int Latitudine, Longitudine; public uint DistanzaM; public int[] Prodotti; }
    [SoapType("WSAutoDataArrayRet", "urn:WDravofenMobileMgr")] public class WSAutoDataArrayRet { public WSAutoDataRet[] Elenco; public WSRetData ReturnValue; }
    [SoapType("WSUrlRet", "urn:WDravofenMobileMgr")] public class WSUrlRet { public uint UrlKind; public string Url; public WSRetData ReturnValue; }
    [SoapType("WSAudioRet", "urn:WDravofenMobileMgr")] public class WSAudioRet { public WSRetData ReturnValue; public byte[] Audio; }
    [SoapType("WSErrTra", "urn:WDravofenMobileMgr")] public class WSErrTra { public WSRetData ReturnValue; public string ErrTitle, ErrTra, ErrSpie, ErrTraOk; }

    /// <summary>
    /// Reads an RPC/encoded request (as Mono's SoapHttpClientProtocol writes it), calls the operation
    /// and writes the encoded answer, with the serializers Mono's own web services stack uses.
    /// </summary>
    public class Soap
    {
        private const string EnvNs = "http://schemas.xmlsoap.org/soap/envelope/";
        private const string EncNs = "http://schemas.xmlsoap.org/soap/encoding/";
        private const string OpNs = "urn:WDravofenMobileMgr-IDravofenMobileMgrEx";

        private readonly IMobileMgrEx _service;
        private readonly SoapReflectionImporter _importer = new SoapReflectionImporter();
        private readonly Dictionary<string, Tuple<MethodInfo, XmlSerializer, XmlSerializer>> _operations = new Dictionary<string, Tuple<MethodInfo, XmlSerializer, XmlSerializer>>();

        public Soap(IMobileMgrEx service)
        {
            _service = service;
        }

        /// <summary>The operation's request and answer serializers, made at its first call.</summary>
        private Tuple<MethodInfo, XmlSerializer, XmlSerializer> Operation(string name)
        {
            lock (_operations)
            {
                if (_operations.TryGetValue(name, out var op))
                    return op;
                var m = typeof(IMobileMgrEx).GetMethod(name);
                if (m == null)
                    return null;
                var inMembers = m.GetParameters().Select(p => new XmlReflectionMember { MemberName = p.Name, MemberType = p.ParameterType }).ToArray();
                var outMembers = new[] { new XmlReflectionMember { MemberName = "return", MemberType = m.ReturnType } };
                var request = XmlSerializer.FromMappings(new XmlMapping[] { _importer.ImportMembersMapping(m.Name, OpNs, inMembers, true, true) })[0];
                var response = XmlSerializer.FromMappings(new XmlMapping[] { _importer.ImportMembersMapping(m.Name + "Response", OpNs, outMembers, true, true) })[0];
                return _operations[name] = Tuple.Create(m, request, response);
            }
        }

        public StubResponse Handle(StubRequest req)
        {
            if (req.Method != "POST")
                return StubResponse.Text(400, "MobileMgrEx answers SOAP POSTs only");
            string operation = null;
            try
            {
                var reader = new XmlTextReader(new MemoryStream(req.Body));
                reader.MoveToContent();
                reader.ReadStartElement("Envelope", EnvNs);
                reader.MoveToContent();
                // The Header is skipped unread, so no header entry changes the call, not even one
                // marked mustUnderstand="1"; SOAP 1.1 has a receiver answer such an entry it does
                // not process with a MustUnderstand fault.
                if (reader.LocalName == "Header" && reader.NamespaceURI == EnvNs)
                {
                    reader.Skip();
                    reader.MoveToContent();
                }
                reader.ReadStartElement("Body", EnvNs);
                reader.MoveToContent();
                operation = reader.LocalName;
                var op = Operation(operation);
                if (op == null)
                    return Fault("soap:Client", "Operation " + operation + " is not served");
                var args = (object[])op.Item2.Deserialize(reader);
                object result;
                try
                {
                    result = op.Item1.Invoke(_service, args);
                }
                catch (TargetInvocationException e)
                {
                    throw e.InnerException;
                }
                return Answer(op.Item3, result);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("stub server: SOAP " + operation + ": " + e);
                // Every exception that reaches here, an envelope that does not parse included, is
                // answered as soap:Server with status 500 and the exception's message; SOAP 1.1
                // gives a badly formed request the Client fault code instead.
                return Fault("soap:Server", e.Message);
            }
        }

        private static StubResponse Answer(XmlSerializer serializer, object result)
        {
            var body = new MemoryStream();
            var writer = new XmlTextWriter(body, new UTF8Encoding(false));
            writer.WriteStartDocument();
            writer.WriteStartElement("soap", "Envelope", EnvNs);
            writer.WriteAttributeString("xmlns", "xsi", null, "http://www.w3.org/2001/XMLSchema-instance");
            writer.WriteAttributeString("xmlns", "xsd", null, "http://www.w3.org/2001/XMLSchema");
            writer.WriteAttributeString("xmlns", "soapenc", null, EncNs);
            writer.WriteStartElement("soap", "Body", EnvNs);
            writer.WriteAttributeString("encodingStyle", EnvNs, EncNs);
            serializer.Serialize(writer, new[] { result });
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.Flush();
            return new StubResponse { ContentType = "text/xml; charset=utf-8", Body = body.ToArray() };
        }

        private static StubResponse Fault(string code, string text)
        {
            var xml = "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"" + EnvNs + "\"><soap:Body><soap:Fault><faultcode>" + code
                + "</faultcode><faultstring>" + System.Security.SecurityElement.Escape(text) + "</faultstring></soap:Fault></soap:Body></soap:Envelope>";
            return new StubResponse { Status = 500, ContentType = "text/xml; charset=utf-8", Body = Encoding.UTF8.GetBytes(xml) };
        }
    }
}
