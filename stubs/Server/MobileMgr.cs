// Stand-in for the MobileMgrEx service logic: accounts, codes, listings, content, sheets, results, stats, media and schools.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PriviMex.StubServer
{
    /// <summary>
    /// Answers every operation from the state and the request. Access: an account's own codes give
    /// full access to the listing of the code's Kid; an account with no code is a demo account, whose
    /// IDQuizCasa names the listing (IDListato) it tries (0: the first one), and which may save and load only the sheets
    /// marked "pr" (prova). RegisterCode refuses every code: codes come only from the admin call.
    /// </summary>
    public class MobileMgr : IMobileMgrEx
    {
        public const string BaseUri = "https://mobilemgr.quizserver.example";

        /// <summary>Videos are streamed from the same host over plain HTTP.</summary>
        public const string VideoUri = "http://mobilemgr.quizserver.example/wwwcommon/video/";

        private readonly State _state;

        public MobileMgr(State state)
        {
            _state = state;
        }

        private static WSRetData Ok() => new WSRetData { ErrorNo = 0, ErrorText = "" };

        private static WSRetData Err(uint no, string text) => new WSRetData { ErrorNo = no, ErrorText = text };

        private Account AccountById(uint id) => _state.Accounts.FirstOrDefault(a => a.Id == id);

        private Account AccountByUser(string user) => _state.Accounts.FirstOrDefault(a => string.Equals(a.User, user?.Trim(), StringComparison.OrdinalIgnoreCase));

        private List<Code> CodesOf(Account a) => _state.Codes.Where(c => c.Account == a.Id).ToList();

        private Listing ListingOfKid(uint kid) => _state.Listati.FirstOrDefault(l => l.Kid == kid && l.IDListato != 1);

        /// <summary>
        /// Resolves what a candidate may reach with IDQuizCasa; null with an error when nothing.
        /// </summary>
        private WSRetData Access(uint idCandidato, uint idQuizCasa, out Account account, out Listing listing, out bool demo)
        {
            listing = null;
            demo = false;
            account = AccountById(idCandidato);
            if (account == null && idCandidato == 0)
            {
                // The demo ("Trovami e Provami") has no account: candidate 0 tries a listing.
                demo = true;
                listing = DemoListing(idQuizCasa);
                return listing == null ? Err(11, "Listato non disponibile") : null;
            }
            if (account == null)
                return Err(10, "Candidato sconosciuto");
            var codes = CodesOf(account);
            var code = codes.FirstOrDefault(c => c.Id == idQuizCasa);
            if (code != null)
                listing = ListingOfKid(code.Kid);
            else if (codes.Count == 0)
            {
                demo = true;
                listing = DemoListing(idQuizCasa);
            }
            else
                return Err(4, "Codice non associato all'account");
            return listing == null ? Err(11, "Listato non disponibile") : null;
        }

        /// <summary>The listing a demo account tries: the one IDQuizCasa names, or the first one for 0.</summary>
        private Listing DemoListing(uint idQuizCasa) => _state.Listati.FirstOrDefault(l => l.IDListato != 1 && (l.IDListato == idQuizCasa || idQuizCasa == 0));

        private WSLsttData ListingData(Listing l) => l == null ? new WSLsttData { Lingue = new int[0], Descr = "" }
            : new WSLsttData { ListId = l.IDListato, VerData = l.VerData, ListType = l.ListType, ListPlugin = l.ListPlugin, Lingue = l.Lingue, LastVerData = l.LastVerData, Descr = l.WDescr };

        private string Suggest(string user)
        {
            for (int n = 1; ; n++)
            {
                if (AccountByUser(user + n) == null)
                    return user + n;
            }
        }

        public WSCreateAccountRet CheckLogin(string key, string user)
        {
            lock (_state)
            {
                if (string.IsNullOrWhiteSpace(user))
                    return new WSCreateAccountRet { Suggest = "", ReturnValue = Err(1, "Nome utente mancante") };
                if (AccountByUser(user) != null)
                    return new WSCreateAccountRet { Suggest = Suggest(user.Trim()), ReturnValue = Err(2, "Nome utente già in uso") };
                return new WSCreateAccountRet { Suggest = "", ReturnValue = Ok() };
            }
        }

        public WSCreateAccountRet CreateAccount(string key, string user, string passwd, string email, string appVersion, string appID, string regID, uint notificationEnabled, string deviceInfo)
        {
            lock (_state)
            {
                var check = CheckLogin(key, user);
                if (check.ReturnValue.ErrorNo != 0)
                    return check;
                if (string.IsNullOrEmpty(passwd))
                    return new WSCreateAccountRet { Suggest = "", ReturnValue = Err(1, "Password mancante") };
                var account = new Account
                {
                    Id = (uint)_state.NextId("account", 1), User = user.Trim(), Password = passwd, Email = email ?? "", AppVersion = appVersion, AppId = appID,
                    RegId = regID, NotificationEnabled = notificationEnabled, DeviceInfo = deviceInfo, Created = DateTime.UtcNow, Multi = ""
                };
                _state.Accounts.Add(account);
                _state.Save();
                return new WSCreateAccountRet { IDCandidato = account.Id, Suggest = "", ReturnValue = Ok() };
            }
        }

        public WSLogin2Ret Login2(string key, string user, string passwd, uint IDQuizCasa, string deviceInfo) =>
            Login(user, passwd, IDQuizCasa, deviceInfo, null);

        public WSLogin2Ret Login3(string key, string user, string passwd, uint IDQuizCasa, uint numListato, uint versioneListato, string appVersion, string appID, string regID, uint notificationEnabled, string deviceInfo) =>
            Login(user, passwd, IDQuizCasa, deviceInfo, a =>
            {
                a.AppVersion = appVersion;
                a.AppId = appID;
                a.RegId = regID;
                a.NotificationEnabled = notificationEnabled;
            });

        private WSLogin2Ret Login(string user, string passwd, uint idQuizCasa, string deviceInfo, Action<Account> update)
        {
            lock (_state)
            {
                var refused = new WSLogin2Ret { DatiListato = ListingData(null), CodiciCandidato = new WSCodiceQuiz[0], IDMulti = "" };
                var account = AccountByUser(user);
                if (account == null || account.Password != passwd)
                {
                    refused.ReturnValue = Err(3, "Nome utente o password errati");
                    return refused;
                }
                var codes = CodesOf(account);
                var active = idQuizCasa == 0 ? codes.FirstOrDefault() : codes.FirstOrDefault(c => c.Id == idQuizCasa);
                if (active == null && codes.Count > 0)
                {
                    refused.ReturnValue = Err(4, "Codice non associato all'account");
                    return refused;
                }
                account.LastLogin = DateTime.UtcNow;
                account.DeviceInfo = deviceInfo;
                update?.Invoke(account);
                _state.Save();
                var listing = active != null ? ListingOfKid(active.Kid) : DemoListing(idQuizCasa);
                return new WSLogin2Ret
                {
                    ReturnValue = Ok(),
                    IDCandidato = account.Id,
                    DatiListato = ListingData(listing),
                    CodiciCandidato = codes.Select(CodeData).ToArray(),
                    IDAutoscuola = account.School,
                    IDMulti = account.Multi ?? ""
                };
            }
        }

        private WSCodiceQuiz CodeData(Code c) =>
            new WSCodiceQuiz { IDCodice = c.Id, Codice = c.Codice, Name = c.Name, Ripete = c.Ripete, MaxLibere = c.MaxLibere, Kid = c.Kid, SchedeMask = SheetsMask(c) };

        /// <summary>
        /// The code's sheets as the app's SSheetsMask reads them: byte n for the sheet whose ids_lw is
        /// n, bit 0 enabled, bit 1 done, bit 2 passed, bits 4-7 times done. Null before any sheet was handed out.
        /// </summary>
        private byte[] SheetsMask(Code c)
        {
            var listing = ListingOfKid(c.Kid);
            var templates = _state.Schede.Where(t => t.School == 0 && t.Lst == listing?.IDListato).ToList();
            var sheets = _state.Sheets.Where(s => s.Candidate == c.Account && s.Hw == (int)c.Id && s.T1 != 5).ToList();
            if (templates.Count == 0 || sheets.Count == 0)
                return null;
            var mask = new byte[templates.Max(t => t.IdsLw) + 1];
            foreach (var t in templates)
            {
                var sheet = sheets.FirstOrDefault(s => s.Lw == t.IdsLw);
                mask[t.IdsLw] = (byte)(0x01 | (sheet != null && sheet.Done ? 0x02 : 0) | (sheet != null && sheet.Idoneo ? 0x04 : 0) | (Math.Min(sheet?.Count ?? 0, 15) << 4));
            }
            return mask;
        }

        public WSRegistraCodiceRet RegisterCode(string key, uint IDCandidato, string code)
        {
            return new WSRegistraCodiceRet
            {
                ReturnValue = Err(5, "Il codice inserito non è valido"),
                DatiListato = ListingData(null),
                Codice = new WSCodiceQuiz { Codice = "", Name = "" },
                IDMulti = ""
            };
        }

        public WSRetData Recupero(string key, string user, string email)
        {
            lock (_state)
            {
                // Either field finds the account (the app asks for at least one); both must then agree.
                var account = string.IsNullOrWhiteSpace(user)
                    ? _state.Accounts.FirstOrDefault(a => string.Equals(a.Email, email?.Trim(), StringComparison.OrdinalIgnoreCase))
                    : AccountByUser(user);
                if (account == null || (!string.IsNullOrWhiteSpace(email) && !string.Equals(account.Email, email.Trim(), StringComparison.OrdinalIgnoreCase)))
                    return Err(6, "Nome utente o email non trovati");
                account.RecoveryRequested = DateTime.UtcNow;
                _state.Save();
                return Ok();
            }
        }

        public WSRetData SaveNotificationData(string key, uint IDCandidato, string appVersion, string appID, string regID, uint notificationEnabled, string deviceInfo)
        {
            lock (_state)
            {
                var account = AccountById(IDCandidato);
                if (account == null)
                    return Err(10, "Candidato sconosciuto");
                account.AppVersion = appVersion;
                account.AppId = appID;
                account.RegId = regID;
                account.NotificationEnabled = notificationEnabled;
                account.DeviceInfo = deviceInfo;
                _state.Save();
                return Ok();
            }
        }

        public WSJSONDataRet GetInfoListati(string key)
        {
            lock (_state)
            {
                var listati = _state.Listati.Select(l => new
                {
                    l.IDListato, l.Nome, l.Kid, l.VerData, l.ListType, l.ListPlugin, l.LastVerData, l.WDescr, l.WTitle, l.Lingue
                });
                return new WSJSONDataRet { JSONData = JsonConvert.SerializeObject(new { _listati = listati }), ReturnValue = Ok() };
            }
        }

        private object ErrTxt(int errId, uint lang)
        {
            var e = _state.ErrTesti.FirstOrDefault(t => t.ErrId == errId);
            return e != null && e.Tra != null && e.Tra.ContainsKey(lang.ToString()) ? new { errlvl = 3, errid = errId } : null;
        }

        public WSJSONDataRet UpdData2(string key, uint IDCandidato, uint IDQuizCasa, uint lang)
        {
            lock (_state)
            {
                var error = Access(IDCandidato, IDQuizCasa, out _, out var listing, out _);
                if (error != null)
                    return new WSJSONDataRet { JSONData = "", ReturnValue = error };
                if (!listing.Lingue.Contains((int)lang))
                    return new WSJSONDataRet { JSONData = "", ReturnValue = Err(11, "Lingua non disponibile per il listato") };
                var lessons = _state.Lezioni.Where(l => l.Lst == listing.IDListato).ToList();
                var topics = _state.Argomenti.Where(t => lessons.Any(l => l.Id == t.Lez)).ToList();
                var questions = _state.Domande.Where(q => topics.Any(t => t.Arg == q.Arg));
                var json = new
                {
                    _lez = lessons.Select(l => new { id = l.Id, lez = l.Lez, descr = State.Text(l.Descr, lang), icon = l.Icon }),
                    _topics = topics.Select(t => new { arg = t.Arg, descr = State.Text(t.Descr, lang) }),
                    _list = questions.Select(q => new
                    {
                        qst = q.Qst, d2 = State.Text(q.Text, lang), rd2 = q.Img, arg = q.Arg, extra = 0, errtxt = ErrTxt(q.ErrId, lang),
                        asws = q.Risposte.Select(a => new
                        {
                            aswx = a.Aswx, es = a.Es, dp = 0, r2 = State.Text(a.Text, lang), numdis = a.Img, extra = 0, cm = State.Text(a.Cm, lang), ndc = 0,
                            errtxt = ErrTxt(a.ErrId, lang)
                        })
                    })
                };
                return new WSJSONDataRet { JSONData = JsonConvert.SerializeObject(json), ReturnValue = Ok() };
            }
        }

        private Sheet SheetFor(uint candidate, uint code, SheetTemplate t)
        {
            var sheet = _state.Sheets.FirstOrDefault(s => s.Candidate == candidate && s.Hw == (int)code && s.Lw == t.IdsLw);
            if (sheet != null)
                return sheet;
            sheet = new Sheet
            {
                Candidate = candidate, Code = code, Hw = (int)code, Lw = t.IdsLw, Lst = t.Lst, Template = t.IdsLw, T1 = t.T1, T2 = t.T2, Idb = t.Idb, Idc = t.Idc,
                Idg = t.Idg, Lez = t.Lez, Num = t.Num, Mxtm = t.Mxtm, Pr = t.Pr, Mcrm = t.Mcrm, Grp = t.Grp, Tit = t.Tit
            };
            // One quiz row per statement (answer) of each question, as the app grades them.
            foreach (var q in t.Q.Select(id => _state.Domande.First(d => d.Qst == id)))
            {
                foreach (var a in q.Risposte)
                    sheet.Qz.Add(new SheetQuiz { Id = _state.NextId("quiz", 100000001), Q = q.Qst, A = a.Aswx });
            }
            _state.Sheets.Add(sheet);
            return sheet;
        }

        private static JObject SheetJson(Sheet s, bool withOwner)
        {
            var json = JObject.FromObject(new
            {
                ids_hw = s.Hw, ids_lw = s.Lw, lst = s.Lst, lng = s.Lng, lez = s.Lez, grp = s.Grp, idb = s.Idb, idc = s.Idc, idg = s.Idg, num = s.Num,
                totq = s.Qz.Count, salt = s.Salt, err = s.Err, tott = s.Tott, t1 = s.T1, t2 = s.T2, mxtm = s.Mxtm, tm = s.Tm, tit = s.Tit, ft = s.Done ? 1 : 0,
                pr = s.Pr, mcrm = s.Mcrm, Idoneo = s.Idoneo ? 1 : 0, Count = s.Count,
                qz = s.Qz.Select(q => new { id = q.Id, e = q.E, q = q.Q, a = q.A })
            });
            if (withOwner)
            {
                json["IdCandidato"] = s.Candidate;
                json["IdCodice"] = s.Code;
                json["Abilitata"] = 1;
                json["Salvata"] = 1;
            }
            return json;
        }

        public WSJSONDataRet UpdSchede2(string key, uint IDCandidato, uint IDQuizCasa, string appVersion)
        {
            lock (_state)
            {
                List<SheetTemplate> templates;
                object books = null;
                if (IDQuizCasa == 0 && AccountById(IDCandidato) is Account owner && CodesOf(owner).Count > 0)
                {
                    // Code 0 of a full account asks for the sheets its driving school made for it.
                    templates = _state.Schede.Where(t => t.School != 0 && t.School == owner.School && CodesOf(owner).Any(c => ListingOfKid(c.Kid)?.IDListato == t.Lst)).ToList();
                }
                else
                {
                    var error = Access(IDCandidato, IDQuizCasa, out _, out var listing, out _);
                    if (error != null)
                        return new WSJSONDataRet { JSONData = "", ReturnValue = error };
                    templates = _state.Schede.Where(t => t.School == 0 && t.Lst == listing.IDListato).ToList();
                    books = _state.Libri.Where(b => (uint?)b["lst"] == listing.IDListato);
                }
                var sheets = templates.Select(t => SheetJson(SheetFor(IDCandidato, IDQuizCasa, t), false)).ToList();
                _state.Save();
                var json = new JObject { ["_statschede2"] = JArray.FromObject(sheets), ["_modiQuiz"] = JArray.FromObject(_state.ModiQuiz) };
                if (books != null)
                    json["_bookInfo"] = JArray.FromObject(books);
                return new WSJSONDataRet { JSONData = json.ToString(Formatting.None), ReturnValue = Ok() };
            }
        }

        public WSRetData SaveSchede2(string key, uint IDCandidato, uint IDQuizCasa, string jSchede)
        {
            lock (_state)
            {
                var account = AccountById(IDCandidato);
                if (account == null)
                    return Err(10, "Candidato sconosciuto");
                bool demo = CodesOf(account).Count == 0;
                if (!demo && IDQuizCasa != 0 && CodesOf(account).All(c => c.Id != IDQuizCasa))
                    return Err(4, "Codice non associato all'account");
                var saved = JObject.Parse(jSchede)["_saveSchede2"] as JArray;
                if (saved == null || saved.Count == 0)
                    return Err(1, "Nessuna scheda da salvare");
                foreach (var entry in saved)
                {
                    int hw = (int)entry["ids_hw"], lw = (int)entry["ids_lw"];
                    var sheet = _state.Sheets.FirstOrDefault(s => s.Candidate == IDCandidato && s.Hw == hw && s.Lw == lw);
                    if (sheet == null)
                        return Err(7, "Scheda non trovata");
                    if (demo && sheet.Pr == 0 && sheet.T1 != 5)
                        return Err(12, "Scheda non disponibile nella versione demo");
                    foreach (var q in (entry["qz"] as JArray) ?? new JArray())
                    {
                        var quiz = sheet.Qz.FirstOrDefault(x => x.Id == (long)q["id"]);
                        if (quiz != null)
                            quiz.E = (int)q["e"];
                    }
                    sheet.Salt = (int?)entry["salt"] ?? 0;
                    sheet.Err = (int?)entry["err"] ?? sheet.Qz.Count(x => x.E == 4);
                    sheet.Tott = (int?)entry["tott"] ?? 0;
                    sheet.Tm = (string)entry["tm"];
                    sheet.Lng = (int?)entry["lng"] ?? 0;
                    sheet.Done = true;
                    sheet.Count++;
                    // Passed with at most one wrong answer in ten (3 of 30 at the exam).
                    sheet.Idoneo = sheet.Err * 10 <= sheet.Qz.Count;
                    sheet.Saved = DateTime.UtcNow;
                }
                _state.Save();
                return Ok();
            }
        }

        public WSJSONDataRet LoadScheda2(string key, uint IDCandidato, uint IDQuizCasa, uint idh, uint idl)
        {
            lock (_state)
            {
                var sheet = _state.Sheets.FirstOrDefault(s => s.Candidate == IDCandidato && s.Hw == (int)idh && s.Lw == (int)idl && s.Done);
                if (sheet == null)
                    return new WSJSONDataRet { JSONData = "", ReturnValue = Err(7, "Scheda non trovata") };
                return new WSJSONDataRet { JSONData = SheetJson(sheet, true).ToString(Formatting.None), ReturnValue = Ok() };
            }
        }

        private int LessonOf(int qst)
        {
            var q = _state.Domande.FirstOrDefault(d => d.Qst == qst);
            return q == null ? 0 : _state.Argomenti.FirstOrDefault(t => t.Arg == q.Arg)?.Lez ?? 0;
        }

        public WSJSONDataRet GetStats2(string key, uint IDCandidato, uint IDQuizCasa)
        {
            lock (_state)
            {
                var error = Access(IDCandidato, IDQuizCasa, out _, out var listing, out _);
                if (error != null)
                    return new WSJSONDataRet { JSONData = "", ReturnValue = error };
                var done = _state.Sheets.Where(s => s.Candidate == IDCandidato && s.Hw == (int)IDQuizCasa && s.Done).OrderBy(s => s.Saved).ToList();
                var facSimile = done.Where(s => s.T1 == 1).ToList();
                var last50 = facSimile.Skip(Math.Max(0, facSimile.Count - 50)).ToList();
                var answered = done.SelectMany(s => s.Qz).Where(q => q.E == 3 || q.E == 4).ToList();
                var lessons = _state.Lezioni.Where(l => l.Lst == listing.IDListato).OrderBy(l => l.Lez).ToList();
                var json = new
                {
                    FacErrData = new
                    {
                        media50 = last50.Count == 0 ? 0 : (int)Math.Round(last50.Average(s => s.Err)),
                        mediaGen = facSimile.Count == 0 ? 0 : (int)Math.Round(facSimile.Average(s => s.Err)),
                        FacErrVals = facSimile.Select((s, i) => new { x = i + 1, v = s.Err, e = s.Idoneo ? 0 : 1 })
                    },
                    ErrData = lessons.Select(l =>
                    {
                        var inLesson = answered.Where(q => LessonOf(q.Q) == l.Id).ToList();
                        return new { x = l.Lez, v = inLesson.Count == 0 ? 0 : inLesson.Count(q => q.E == 4) * 100 / inLesson.Count, e = 0 };
                    }),
                    ComplData = lessons.Select(l =>
                    {
                        int total = _state.Domande.Count(d => LessonOf(d.Qst) == l.Id);
                        int seen = answered.Where(q => LessonOf(q.Q) == l.Id).Select(q => q.Q).Distinct().Count();
                        return new { x = l.Lez, v = total == 0 ? 0 : seen * 100 / total, e = 0 };
                    }),
                    LezName = lessons.Select(l => State.Text(l.Descr, 0))
                };
                return new WSJSONDataRet { JSONData = JsonConvert.SerializeObject(json), ReturnValue = Ok() };
            }
        }

        public WSJSONDataRet GetRipasso(string key, uint IDCandidato, uint IDQuizCasa, uint IDCorso, int[] lezioniArgomenti, string jQuiz)
        {
            lock (_state)
            {
                var error = Access(IDCandidato, IDQuizCasa, out _, out var listing, out bool demo);
                if (error != null)
                    return new WSJSONDataRet { JSONData = "", ReturnValue = error };
                var lessons = lezioniArgomenti ?? new int[0];
                var buffer = string.IsNullOrEmpty(jQuiz) ? null : JObject.Parse(jQuiz)["_answersBuffer"] as JArray;
                var wrong = new List<SheetQuiz>();
                if (buffer != null)
                {
                    // The demo sends its own wrong answers; each answer id names its question.
                    foreach (var b in buffer.Where(b => (int)b["e"] == 4))
                    {
                        var q = _state.Domande.FirstOrDefault(d => d.Risposte.Any(r => r.Aswx == (int)b["a"]));
                        if (q != null)
                            wrong.Add(new SheetQuiz { Q = q.Qst, A = (int)b["a"] });
                    }
                }
                else
                {
                    wrong = _state.Sheets.Where(s => s.Candidate == IDCandidato && s.Hw == (int)IDQuizCasa && s.Done)
                        .SelectMany(s => s.Qz).Where(q => q.E == 4).ToList();
                }
                wrong = wrong.Where(q => lessons.Length == 0 || lessons.Contains(LessonOf(q.Q))).GroupBy(q => new { q.Q, q.A }).Select(g => g.First()).ToList();
                if (wrong.Count == 0)
                    return new WSJSONDataRet { JSONData = "", ReturnValue = Err(8, "Non ci sono errori da ripassare") };
                // The app lays a sheet out by its statements per question: a revision holds the wrong
                // one-statement questions, or else the wrong questions of three, each with all its statements.
                var single = wrong.Where(q => StatementsOf(q.Q) == 1).ToList();
                if (single.Count == 0)
                    wrong = wrong.Select(q => q.Q).Distinct().SelectMany(q => _state.Domande.First(d => d.Qst == q).Risposte.Select(a => new SheetQuiz { Q = q, A = a.Aswx })).ToList();
                else
                    wrong = single;
                int statements = StatementsOf(wrong[0].Q);
                var mode = _state.ModiQuiz.FirstOrDefault(m => (int?)m["mqqq"] == statements) ?? _state.ModiQuiz.FirstOrDefault();
                var sheet = new Sheet
                {
                    Candidate = IDCandidato, Code = IDQuizCasa, Hw = (int)IDQuizCasa, Lw = (int)_state.NextId("ripasso", 900001), Lst = (int)listing.IDListato, T1 = 5,
                    T2 = 0, Idb = 0, Idc = (int)IDCorso, Lez = lessons.FirstOrDefault(), Num = 1, Mxtm = wrong.Count * 60, Pr = demo ? 1 : 0, Grp = "R", Tit = "Ripasso errori",
                    Mcrm = (int?)mode?["mcrm"] ?? 0
                };
                foreach (var w in wrong)
                    sheet.Qz.Add(new SheetQuiz { Id = _state.NextId("quiz", 100000001), Q = w.Q, A = w.A });
                _state.Sheets.Add(sheet);
                _state.Save();
                var json = new JObject { ["_statschede2"] = new JArray(SheetJson(sheet, false)), ["_modiQuiz"] = JArray.FromObject(_state.ModiQuiz) };
                return new WSJSONDataRet { JSONData = json.ToString(Formatting.None), ReturnValue = Ok() };
            }
        }

        private int StatementsOf(int qst) => _state.Domande.FirstOrDefault(d => d.Qst == qst)?.Risposte.Count ?? 0;

        public WSJSONDataRet GetManPage(string key, uint ids_lw, uint ids_lhw, uint idqe, uint kid, uint idqz, uint lang)
        {
            lock (_state)
            {
                int lesson = LessonOf((int)idqz);
                var page = _state.Manuale.FirstOrDefault(m => m.Lez == lesson);
                if (page == null)
                    return new WSJSONDataRet { JSONData = "", ReturnValue = Err(11, "Pagina del manuale non trovata") };
                var html = "<html><body><h2>" + State.Text(page.Title, lang) + "</h2>" + State.Text(page.Content, lang) + "</body></html>";
                return new WSJSONDataRet { JSONData = JsonConvert.SerializeObject(new { man = new[] { new { content = html } } }), ReturnValue = Ok() };
            }
        }

        public WSErrTra GetErrTra(string key, uint id, uint kid, uint tipo, uint lang)
        {
            lock (_state)
            {
                bool used = tipo == 0 ? _state.Domande.Any(q => q.ErrId == id) : _state.Domande.Any(q => q.Risposte.Any(a => a.ErrId == id));
                var e = _state.ErrTesti.FirstOrDefault(t => t.ErrId == id);
                if (!used || e == null)
                    return new WSErrTra { ReturnValue = Err(11, "Nota di traduzione non trovata") };
                return new WSErrTra { ReturnValue = Ok(), ErrTitle = State.Text(e.Title, lang), ErrSpie = State.Text(e.Spie, lang), ErrTra = State.Text(e.Tra, lang), ErrTraOk = State.Text(e.TraOk, lang) };
            }
        }

        public WSAudioRet GetAudio(string key, uint kid, uint id, uint tipo, uint lang)
        {
            lock (_state)
            {
                var text = tipo == 1 ? State.Text(_state.Domande.FirstOrDefault(q => q.Qst == id)?.Text, lang)
                    : State.Text(_state.Domande.SelectMany(q => q.Risposte).FirstOrDefault(a => a.Aswx == id)?.Text, lang);
                if (text == null)
                    return new WSAudioRet { ReturnValue = Err(11, "Audio non disponibile") };
                return new WSAudioRet { ReturnValue = Ok(), Audio = Media.Speech(text) };
            }
        }

        public WSUrlRet GetUrl(string key, uint idImage, uint idListato, bool mode, int lang)
        {
            lock (_state)
            {
                var video = _state.Video.FirstOrDefault(v => v.Id == idImage && (idListato == 0 || v.Lst == idListato));
                if (video == null)
                    return new WSUrlRet { Url = "", ReturnValue = Err(11, "Video non trovato") };
                return new WSUrlRet { UrlKind = 1, Url = VideoUri + video.File, ReturnValue = Ok() };
            }
        }

        public WSJSONDataRet UpdMedia(string key, uint IDCandidato, uint IDQuizCasa, bool demoMode)
        {
            lock (_state)
            {
                var error = Access(IDCandidato, IDQuizCasa, out _, out var listing, out bool demo);
                if (error != null)
                    return new WSJSONDataRet { JSONData = "", ReturnValue = error };
                var videos = _state.Video.Where(v => v.Lst == listing.IDListato && (v.Demo || !(demo || demoMode))).ToList();
                // A section per group; each video names its lesson, and the lesson lists the section's
                // videos of that lesson. movieUrl is the video's id for GetUrl; imgUrl is a path on BaseUri.
                var json = new
                {
                    video = videos.GroupBy(v => v.Group).Select(g => new
                    {
                        desc = g.Key, type = g.First().Type, play = g.First().Play,
                        list = g.Select(v => new
                        {
                            movieUrl = v.Id.ToString(), imgUrl = "/wwwcommon/video/" + v.Id + ".jpg", @checked = true,
                            lezs = v.Lez == 0 ? new object[0] : new object[]
                            {
                                new
                                {
                                    lez = State.Text(_state.Lezioni.FirstOrDefault(l => l.Id == v.Lez)?.Descr, 0),
                                    video = g.Where(y => y.Lez == v.Lez).Select(y => new { movieUrl = y.Id.ToString(), imgUrl = "/wwwcommon/video/" + y.Id + ".jpg", @checked = true })
                                }
                            }
                        })
                    })
                };
                return new WSJSONDataRet { JSONData = JsonConvert.SerializeObject(json), ReturnValue = Ok() };
            }
        }

        private WSAutoDataRet SchoolData(School s, uint distance) => new WSAutoDataRet
        {
            ReturnValue = Ok(), Id = s.Id, Nome = s.Nome, Indirizzo = s.Indirizzo, Localita = s.Localita, PV = s.PV, Email = s.Email, Telefono = s.Telefono,
            WWW = s.WWW, Photos = "", SkinUrl = BaseUri + s.Skin, ChatMode = s.ChatMode, Latitudine = s.Lat, Longitudine = s.Lon, DistanzaM = distance,
            Prodotti = s.Prodotti
        };

        public WSAutoDataRet GetSkin(string key, uint IDCandidato, uint IDAutoscuola)
        {
            lock (_state)
            {
                uint id = IDAutoscuola != 0 ? IDAutoscuola : AccountById(IDCandidato)?.School ?? 0;
                var school = _state.Autoscuole.FirstOrDefault(s => s.Id == id);
                return school == null ? new WSAutoDataRet { ReturnValue = Err(9, "Autoscuola non trovata"), Prodotti = new int[0] } : SchoolData(school, 0);
            }
        }

        public WSAutoDataArrayRet CercaScuoleProdotti(string key, int[] prodotti, int ULat, int ULong, int dist, int limit)
        {
            lock (_state)
            {
                var found = _state.Autoscuole
                    .Where(s => prodotti == null || prodotti.Length == 0 || s.Prodotti.Intersect(prodotti).Any())
                    .Select(s => new { School = s, Distance = Distance(ULat, ULong, s.Lat, s.Lon) })
                    .Where(x => dist <= 0 || x.Distance <= dist)
                    .OrderBy(x => x.Distance)
                    .Take(limit > 0 ? limit : int.MaxValue);
                return new WSAutoDataArrayRet { Elenco = found.Select(x => SchoolData(x.School, x.Distance)).ToArray(), ReturnValue = Ok() };
            }
        }

        /// <summary>Metres between two points given in 1/360000 of a degree.</summary>
        private static uint Distance(int lat1, int lon1, int lat2, int lon2)
        {
            double r = Math.PI / 180 / 360000;
            double dLat = (lat2 - lat1) * r, dLon = (lon2 - lon1) * r;
            double a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) + Math.Cos(lat1 * r) * Math.Cos(lat2 * r) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
            return (uint)(6371000 * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a)));
        }

        /// <summary>
        /// Admin call (loopback only, never made by the app): gives an account an access code for the
        /// listing of a Kid. Body: {"user":"...","kid":6,"name":"...","ripete":1,"maxLibere":0,"school":1}.
        /// </summary>
        public StubResponse AdminAccountCode(StubRequest req)
        {
            if (!req.IsDirect || req.Method != "POST")
                return StubResponse.Text(403, "admin calls only on the loopback port");
            var body = JObject.Parse(req.BodyText);
            lock (_state)
            {
                var account = AccountByUser((string)body["user"]);
                uint kid = (uint?)body["kid"] ?? 6;
                var listing = ListingOfKid(kid);
                if (account == null || listing == null)
                    return StubResponse.Json(new { error = account == null ? "no such user" : "no listing for that kid" }, 404);
                var code = new Code
                {
                    Id = (uint)_state.NextId("code", 1001), Account = account.Id, Kid = kid, Name = (string)body["name"] ?? listing.Nome,
                    Ripete = (uint?)body["ripete"] ?? 1, MaxLibere = (uint?)body["maxLibere"] ?? 0
                };
                code.Codice = "PMX" + code.Id.ToString("D6") + Guid.NewGuid().ToString("N").Substring(0, 6).ToUpperInvariant();
                if (body["school"] != null)
                    account.School = (uint)body["school"];
                _state.Codes.Add(code);
                _state.Save();
                return StubResponse.Json(new { IDCandidato = account.Id, IDCodice = code.Id, code.Codice, IDListato = listing.IDListato });
            }
        }
    }
}
