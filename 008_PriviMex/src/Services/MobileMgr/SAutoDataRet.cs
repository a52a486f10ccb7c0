/*
 * Copies one school record from a result of any of the three service namespaces into SAutoDataRet,
 * field by field. The status is wrapped in SRetData and every other member is assigned as it is.
 * The three constructors differ only in the source type, so a member added to one must be added to
 * all three to keep the results alike.
 */
using PriviMex.Services.Interface;

namespace PriviMex.Services.MobileMgr
{
    public class SAutoDataRet
    {
        public SRetData ReturnValue;

        public uint Id;
        public string Nome;
        public string Indirizzo;
        public string Localita;
        public string Pv;
        public string Email;
        public string Telefono;
        public string WWW;
        public string Photos;
        public string SkinUrl;
        public uint ChatMode;
        /// <summary>
        /// Coordinates stay signed integers exactly as received and are not scaled here.
        /// CercaScuoleProdotti in the managers sends its latitude and longitude in the same int
        /// form.
        /// </summary>
        public int Latitudine;
        public int Longitudine;
        public uint DistanzaM;
        /// <summary>
        /// Shares the source array reference instead of copying it, so a change through either
        /// object is seen by both.
        /// </summary>
        public int[] Prodotti;

        public SAutoDataRet(PriviMex.Droid.it.patente.check.WSAutoDataRet dataRet)
        {
            // Wrapping throws NullReferenceException if the source has no ReturnValue, because the
            // SRetData constructor reads its members directly.
            ReturnValue = new SRetData(dataRet.ReturnValue);
            Id = dataRet.Id;
            Nome = dataRet.Nome;
            Indirizzo = dataRet.Indirizzo;
            Localita = dataRet.Localita;
            // The source member is spelled PV while this field is Pv; the names differ only in
            // case.
            Pv = dataRet.PV;
            Email = dataRet.Email;
            Telefono = dataRet.Telefono;
            WWW = dataRet.WWW;
            Photos = dataRet.Photos;
            SkinUrl = dataRet.SkinUrl;
            ChatMode = dataRet.ChatMode;
            Latitudine = dataRet.Latitudine;
            Longitudine = dataRet.Longitudine;
            DistanzaM = dataRet.DistanzaM;
            DistanzaM = dataRet.DistanzaM;
            Prodotti = dataRet.Prodotti;
        }

        public SAutoDataRet(PriviMex.Droid.it.patente.mobilemgr.WSAutoDataRet dataRet)
        {
            ReturnValue = new SRetData(dataRet.ReturnValue);
            Id = dataRet.Id;
            Nome = dataRet.Nome;
            Indirizzo = dataRet.Indirizzo;
            Localita = dataRet.Localita;
            Pv = dataRet.PV;
            Email = dataRet.Email;
            Telefono = dataRet.Telefono;
            WWW = dataRet.WWW;
            Photos = dataRet.Photos;
            SkinUrl = dataRet.SkinUrl;
            ChatMode = dataRet.ChatMode;
            Latitudine = dataRet.Latitudine;
            Longitudine = dataRet.Longitudine;
            DistanzaM = dataRet.DistanzaM;
            DistanzaM = dataRet.DistanzaM;
            Prodotti = dataRet.Prodotti;
        }

        public SAutoDataRet(PriviMex.Droid.it.patente.local.WSAutoDataRet dataRet)
        {
            ReturnValue = new SRetData(dataRet.ReturnValue);
            Id = dataRet.Id;
            Nome = dataRet.Nome;
            Indirizzo = dataRet.Indirizzo;
            Localita = dataRet.Localita;
            Pv = dataRet.PV;
            Email = dataRet.Email;
            Telefono = dataRet.Telefono;
            WWW = dataRet.WWW;
            Photos = dataRet.Photos;
            SkinUrl = dataRet.SkinUrl;
            ChatMode = dataRet.ChatMode;
            Latitudine = dataRet.Latitudine;
            Longitudine = dataRet.Longitudine;
            DistanzaM = dataRet.DistanzaM;
            DistanzaM = dataRet.DistanzaM;
            Prodotti = dataRet.Prodotti;
        }

    }
}
