/*
 * Converts a login result, as returned by Login2 and Login3, from any of the three service
 * namespaces into SLogin2Ret and its two nested types. SLogin2Ret wraps the status, converts
 * DatiListato through SLsttData, and turns each entry of CodiciCandidato into an SCodiceQuiz in
 * the same order. RegisterCode's result reuses SLsttData and SCodiceQuiz in the same way. Scalar
 * and string members are copied as they are, and arrays keep the source reference.
 */
namespace PriviMex.Services.MobileMgr
{
    public class SLogin2Ret
    {
        public SRetData ReturnValue;
        public uint IDCandidato;
        public SLsttData DatiListato;
        /// <summary>
        /// One entry for each code the service returns for the candidate, in the order the service
        /// sent them.
        /// </summary>
        public SCodiceQuiz[] CodiciCandidato;
        public uint IDAutoscuola;
        public string IDMulti;

        public SLogin2Ret(PriviMex.Droid.it.patente.check.WSLogin2Ret wSLogin)
        {
            ReturnValue = new SRetData(wSLogin.ReturnValue);
            IDCandidato = wSLogin.IDCandidato;
            // Converted before the code array, so a null DatiListato throws NullReferenceException
            // inside SLsttData and no codes are read.
            DatiListato = new SLsttData(wSLogin.DatiListato);
            // Sized from the source so that index a refers to the same code in both arrays. An
            // empty source gives an empty array, and a null source throws.
            CodiciCandidato = new SCodiceQuiz[wSLogin.CodiciCandidato.Length];

            for (int a = 0; a < wSLogin.CodiciCandidato.Length; a++)
            {
                CodiciCandidato[a] = new SCodiceQuiz(wSLogin.CodiciCandidato[a]);
            }

            IDAutoscuola = wSLogin.IDAutoscuola;
            IDMulti = wSLogin.IDMulti;
        }

        public SLogin2Ret(PriviMex.Droid.it.patente.mobilemgr.WSLogin2Ret wSLogin)
        {
            ReturnValue = new SRetData(wSLogin.ReturnValue);
            IDCandidato = wSLogin.IDCandidato;
            DatiListato = new SLsttData(wSLogin.DatiListato);
            CodiciCandidato = new SCodiceQuiz[wSLogin.CodiciCandidato.Length];

            for (int a = 0; a < wSLogin.CodiciCandidato.Length; a++)
            {
                CodiciCandidato[a] = new SCodiceQuiz(wSLogin.CodiciCandidato[a]);
            }

            IDAutoscuola = wSLogin.IDAutoscuola;
            IDMulti = wSLogin.IDMulti;
        }

        /// <summary>
        /// All three constructors run the same steps, so keep them in step when a member is added.
        /// </summary>
        public SLogin2Ret(PriviMex.Droid.it.patente.local.WSLogin2Ret wSLogin)
        {
            ReturnValue = new SRetData(wSLogin.ReturnValue);
            IDCandidato = wSLogin.IDCandidato;
            DatiListato = new SLsttData(wSLogin.DatiListato);
            CodiciCandidato = new SCodiceQuiz[wSLogin.CodiciCandidato.Length];

            for (int a = 0; a < wSLogin.CodiciCandidato.Length; a++)
            {
                CodiciCandidato[a] = new SCodiceQuiz(wSLogin.CodiciCandidato[a]);
            }

            IDAutoscuola = wSLogin.IDAutoscuola;
            IDMulti = wSLogin.IDMulti;
        }

    }

    /// <summary>
    /// Listing data copied member for member. The two version numbers, VerData and LastVerData, are
    /// kept side by side and are not compared here.
    /// </summary>
    public class SLsttData
    {
        public uint ListId;
        public uint VerData;
        public uint ListType;
        public uint ListPlugin;
        /// <summary>
        /// Same array reference as the source, not a copy.
        /// </summary>
        public int[] Lingue;
        public uint LastVerData;
        public string Descr;

        public SLsttData(PriviMex.Droid.it.patente.check.WSLsttData wSLsttData)
        {
            ListId = wSLsttData.ListId;
            VerData = wSLsttData.VerData;
            ListType = wSLsttData.ListType;
            ListPlugin = wSLsttData.ListPlugin;
            Lingue = wSLsttData.Lingue;
            LastVerData = wSLsttData.LastVerData;
            Descr = wSLsttData.Descr;
        }

        public SLsttData(PriviMex.Droid.it.patente.mobilemgr.WSLsttData wSLsttData)
        {
            ListId = wSLsttData.ListId;
            VerData = wSLsttData.VerData;
            ListType = wSLsttData.ListType;
            ListPlugin = wSLsttData.ListPlugin;
            Lingue = wSLsttData.Lingue;
            LastVerData = wSLsttData.LastVerData;
            Descr = wSLsttData.Descr;
        }

        public SLsttData(PriviMex.Droid.it.patente.local.WSLsttData wSLsttData)
        {
            ListId = wSLsttData.ListId;
            VerData = wSLsttData.VerData;
            ListType = wSLsttData.ListType;
            ListPlugin = wSLsttData.ListPlugin;
            Lingue = wSLsttData.Lingue;
            LastVerData = wSLsttData.LastVerData;
            Descr = wSLsttData.Descr;
        }
    }

    /// <summary>
    /// One quiz code: ids, text fields, counters and the SchedeMask bytes, copied unchanged from
    /// any of the three namespaces.
    /// </summary>
    public class SCodiceQuiz
    {
        public uint IDCodice;
        public string Codice;
        public string Name;
        public uint Ripete;
        public uint MaxLibere;
        public uint Kid;
        /// <summary>
        /// The byte array is shared with the source object, so changing it here also changes the
        /// source.
        /// </summary>
        public byte[] SchedeMask;

        public SCodiceQuiz(PriviMex.Droid.it.patente.check.WSCodiceQuiz wSCodiceQuiz)
        {
            IDCodice = wSCodiceQuiz.IDCodice;
            Codice = wSCodiceQuiz.Codice;
            Name = wSCodiceQuiz.Name;
            Ripete = wSCodiceQuiz.Ripete;
            MaxLibere = wSCodiceQuiz.MaxLibere;
            Kid = wSCodiceQuiz.Kid;
            SchedeMask = wSCodiceQuiz.SchedeMask;
        }

        public SCodiceQuiz(PriviMex.Droid.it.patente.mobilemgr.WSCodiceQuiz wSCodiceQuiz)
        {
            IDCodice = wSCodiceQuiz.IDCodice;
            Codice = wSCodiceQuiz.Codice;
            Name = wSCodiceQuiz.Name;
            Ripete = wSCodiceQuiz.Ripete;
            MaxLibere = wSCodiceQuiz.MaxLibere;
            Kid = wSCodiceQuiz.Kid;
            SchedeMask = wSCodiceQuiz.SchedeMask;
        }

        public SCodiceQuiz(PriviMex.Droid.it.patente.local.WSCodiceQuiz wSCodiceQuiz)
        {
            IDCodice = wSCodiceQuiz.IDCodice;
            Codice = wSCodiceQuiz.Codice;
            Name = wSCodiceQuiz.Name;
            Ripete = wSCodiceQuiz.Ripete;
            MaxLibere = wSCodiceQuiz.MaxLibere;
            Kid = wSCodiceQuiz.Kid;
            SchedeMask = wSCodiceQuiz.SchedeMask;
        }
    }
}
