// Stand-in for the MobileMgrEx database: the stub server's state, kept in one JSON file (started from seed.json).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PriviMex.StubServer
{
    /// <summary>
    /// Everything the server knows: catalogue (listings, lessons, topics, questions, books, sheets,
    /// media, schools, manual, translation notes) and what the app has sent (accounts, codes, sheets
    /// and their results, tokens). Texts are keyed by language number ("0" Italian is the fallback).
    /// </summary>
    public class State
    {
        public List<Listing> Listati = new List<Listing>();
        public List<Lesson> Lezioni = new List<Lesson>();
        public List<Topic> Argomenti = new List<Topic>();
        public List<Question> Domande = new List<Question>();
        public List<JObject> Libri = new List<JObject>();
        public List<JObject> ModiQuiz = new List<JObject>();
        public List<SheetTemplate> Schede = new List<SheetTemplate>();
        public List<Video> Video = new List<Video>();
        public List<School> Autoscuole = new List<School>();
        public List<ManualPage> Manuale = new List<ManualPage>();
        public List<ErrText> ErrTesti = new List<ErrText>();
        public List<Account> Accounts = new List<Account>();
        public List<Code> Codes = new List<Code>();
        public List<Sheet> Sheets = new List<Sheet>();
        public List<Token> Tokens = new List<Token>();
        public Dictionary<string, long> Next = new Dictionary<string, long>();

        [JsonIgnore] public string FilePath;

        public static State Load(string dataDir, string seedPath)
        {
            var path = Path.Combine(dataDir, "state.json");
            var state = JsonConvert.DeserializeObject<State>(File.ReadAllText(File.Exists(path) ? path : seedPath));
            state.FilePath = path;
            state.Save();
            return state;
        }

        public void Save()
        {
            var tmp = FilePath + ".tmp";
            File.WriteAllText(tmp, JsonConvert.SerializeObject(this, Formatting.Indented));
            if (File.Exists(FilePath))
                File.Delete(FilePath);
            File.Move(tmp, FilePath);
        }

        public long NextId(string counter, long first)
        {
            long id = Next.TryGetValue(counter, out var n) ? n : first;
            Next[counter] = id + 1;
            return id;
        }

        public static string Text(Dictionary<string, string> texts, uint lang) =>
            texts == null ? null : texts.TryGetValue(lang.ToString(), out var t) ? t : texts.TryGetValue("0", out t) ? t : null;
    }

    public class Listing
    {
        public uint IDListato, Kid, VerData, ListType, ListPlugin, LastVerData;
        public string Nome, WDescr, WTitle;
        public int[] Lingue;
    }

    public class Lesson
    {
        public int Id, Lst, Lez;
        public string Icon;
        public Dictionary<string, string> Descr;
    }

    public class Topic
    {
        public int Arg, Lez;
        public Dictionary<string, string> Descr;
    }

    public class Question
    {
        public int Qst, Arg, Img, ErrId;
        public Dictionary<string, string> Text;
        public List<Answer> Risposte;
    }

    public class Answer
    {
        public int Aswx, Es, Img, ErrId;
        public Dictionary<string, string> Text, Cm;
    }

    /// <summary>A sheet of the catalogue: which questions, in which book, course and group.</summary>
    public class SheetTemplate
    {
        public int Lst, IdsLw, Lez, Idb, Idc, Idg, Num, T1, T2, Mxtm, Pr, Mcrm, School;
        public string Grp, Tit;
        public int[] Q;
    }

    /// <summary>A video lesson: its section (Group, Play 1 for 360°), lesson, file and play time.</summary>
    public class Video
    {
        public uint Id;
        public int Lst, Lez, Type, Play, Seconds;
        public string File, Group;
        public bool Demo;
        public Dictionary<string, string> Desc;
    }

    public class School
    {
        public uint Id, ChatMode;
        public string Nome, Indirizzo, Localita, PV, Email, Telefono, WWW, Skin, Multi;
        public int Lat, Lon;
        public int[] Prodotti;
    }

    public class ManualPage
    {
        public int Lez;
        public Dictionary<string, string> Title, Content;
    }

    public class ErrText
    {
        public int ErrId;
        public Dictionary<string, string> Title, Spie, Tra, TraOk;
    }

    public class Account
    {
        public uint Id, School, NotificationEnabled;
        public string User, Password, Email, AppVersion, AppId, RegId, DeviceInfo, Multi;
        public DateTime Created, LastLogin, RecoveryRequested;
    }

    /// <summary>An access code held by an account; only the admin call creates them.</summary>
    public class Code
    {
        public uint Id, Account, Kid, Ripete, MaxLibere;
        public string Codice, Name;
    }

    /// <summary>One sheet handed to a candidate, with its questions and, once saved, its result.</summary>
    public class Sheet
    {
        public uint Candidate, Code;
        public int Hw, Lw, Lst, Template, T1, T2, Idb, Idc, Idg, Lez, Num, Mxtm, Pr, Mcrm, Count, Salt, Err, Tott, Lng;
        public string Grp, Tit, Tm;
        public bool Done, Idoneo;
        public DateTime Saved;
        public List<SheetQuiz> Qz = new List<SheetQuiz>();
    }

    public class SheetQuiz
    {
        public long Id;
        public int Q, A, E = -1;
    }

    public class Token
    {
        public string Value, Kind;
        public DateTime Issued;
    }
}
