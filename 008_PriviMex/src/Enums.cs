/// <summary>
/// Global enums used across the app, each with explicitly assigned values. Several are not
/// contiguous, or reuse one value under more than one name. Code that stores, compares or converts
/// them should go by the number, not by position or name.
/// </summary>
public enum EIndexRisposta
{
    /// <summary>
    /// Each value is the name's number minus one: N1 is 0 and N4 is 3.
    /// </summary>
    N1 = 0,
    N2 = 1,
    N3 = 2,
    N4 = 3,
}

public enum EKid
{
    PATENTINO = 0,
    AM = 1,
    ADR = 2,
    APC = 3,
    NAU = 4,
    NAUGENOVA = 5,
    AB = 6,
    CRONO = 7,
    CQC = 8,
    SUP = 9,
    REVAM = 10,
    REVAB = 11,
    REVSUP = 12,
    REVCQC = 13,
    WORK = 14,
    KB = 15,
    /// <summary>
    /// SCONOSCIUTO is -1, outside the 0 to 15 run of the other members.
    /// </summary>
    SCONOSCIUTO = -1,
}

public enum ELingua
{
    ITALIANO = 0,
    TEDESCO = 1,
    INGLESE = 2,
    FRANCESE = 3,
    SPAGNOLO = 4,
    RUSSO = 5,
    ARABO = 6,
    CINESE = 7,
}

public enum ELocationStatus
{
    Denied = 0,
    Granted = 1,
    Disabled = 2,
}

public enum EMacroModoQuiz
{
    Undefined = -1,
    AB = 0,
    ADR1 = 1,
    ADR2 = 2,
    ABCD = 3,
    NAU1 = 4,
    EXCQC_SIIT2 = 5,
    ABNew = 6,
    CDCrono = 7,
    NAU2 = 8,
    NAU3 = 9,
    CQC_ITALIA = 10,
    CQC_QUESTIONTIME = 11,
    NAU_GENOVA1 = 12,
    NAU_GENOVA2 = 13,
    NAU4 = 14,
    AM = 15,
    /// <summary>
    /// Values jump from AM = 15 to SUP1 = 20; 16 to 19 have no member, and Undefined is -1.
    /// </summary>
    SUP1 = 20,
    SUP2 = 21,
    SUP3 = 22,
    SUP4 = 23,
    SUP5 = 24,
    SUP6 = 25,
    SUP7 = 26,
    ReviAB = 27,
    ReviAM = 28,
    ReviSUP_C1NP = 29,
    ReviSUP_C = 30,
    ReviSUP_D = 31,
    ReviCQC_M = 32,
    ReviCQC_P = 33,
    ReviK = 34,
    K = 35,
    Work = 36,
}

public enum EMeetingIsRunning
{
    NonIniziato = 0,
    Iniziato = 1,
    Terminato = 2,
}

public enum EMeetingResponse
{
    /// <summary>
    /// NotSet is -1, below the 0 to 4 range of the other members.
    /// </summary>
    NotSet = -1,
    Invitato = 0,
    Online = 1,
    Aula = 2,
    Declinato = 3,
    Scaduto = 4,
}

public enum EMeetingStatus
{
    CreazioneMeet = 0,
    StartMeet = 1,
    CancellazioneMeet = 2,
    RimozioneInvitoMeet = 3,
    CambioOraMeet = 4,
    VersioneVecchiaCreazione = 5,
}

public enum EModoScheda
{
    DOUBLEMODE = 0,
    SINGLEMODE = 1,
}

public enum ENotificationType
{
    NONE = 0,
    MESSENGER = 1,
    AGENDA_GUIDE = 2,
    DEMO_CONTACT = 3,
    DEMO_CHAT = 4,
    AULA = 5,
}

public enum ENumeroQuesiti
{
    TOOLBAR = 10,
    /// <summary>
    /// RIASSUNTO2011 and RIASSUNTO are both 4, so the two compare equal, and converting 4 to a name
    /// may give either one.
    /// </summary>
    RIASSUNTO2011 = 4,
    RIASSUNTO = 4,
}

public enum EOrientationValue
{
    Portrait = 0,
    Landscape = 1,
}

public enum EProduct
{
    /// <summary>
    /// Values skip 5, 8 and 9, so they cannot serve as array positions.
    /// </summary>
    AB = 1,
    AM = 2,
    SUP = 3,
    ADR = 4,
    APC = 6,
    CQC = 7,
    NAU = 10,
}

public enum EStatoAulaInterattiva
{
    /// <summary>
    /// StartingSession is -1, below Waiting = 0.
    /// </summary>
    StartingSession = -1,
    Waiting = 0,
    PlayVideo = 1,
    PauseVideo = 2,
    Question = 3,
    Image = 4,
    LoadingVideo = 5,
    RiconnessioneDispositivo = 6,
    EndQuestion = 7,
    EndSession = 8,
}

public enum EStatoQuiz
{
    DANONFARE = 0,
    DAFARE = 1,
    FATTONONCONFERMATO = 2,
    FATTOGIUSTO = 3,
    FATTOSBAGLIATO = 4,
    RIFATTONONCONFERMATO = 5,
    RIFATTOGIUSTO = 6,
    RIFATTOSBAGLIATO = 7,
}

public enum EStatsType
{
    Completion = 0,
    Error = 1,
}

public enum ESubModoScheda
{
    NUMBERMODE = 0,
    LETTERMODE = 1,
    /// <summary>
    /// MODEVF shares 0 with NUMBERMODE and MODEVFAB shares 1 with LETTERMODE, so two naming sets
    /// overlap in this enum; only MODEVFCQC uses 2.
    /// </summary>
    MODEVF = 0,
    MODEVFAB = 1,
    MODEVFCQC = 2,
}

public enum ETipoErroreScheda
{
    ERRORE_DOMANDA = 0,
    ERRORE_RISPOSTA = 1,
}

public enum ETipoEvento
{
    Guida = 0,
    Aula = 1,
}

public enum ETipoListato
{
    /// <summary>
    /// Unlike EKid, whose unknown member is -1, SCONOSCIUTO here is 1 and NONVALIDO is 0.
    /// </summary>
    NONVALIDO = 0,
    SCONOSCIUTO = 1,
    AB = 2,
    SUP = 3,
    EDU = 4,
    ADR = 5,
    NOQUIZ = 6,
    PATENTINO = 7,
    REV_AB = 8,
    REV_SUP = 9,
    APC1 = 10,
    APC2 = 11,
    NAUTICA_GENOVA = 12,
    NAUTICA = 13,
    ADR_CONS = 14,
    ABNEW = 15,
    CQC_IT = 16,
    AM = 17,
}

public enum ETipoMobileMgr
{
    None = 0,
    Locale = 1,
    Milano = 2,
    Check = 3,
}

public enum ETipoPlugin
{
    AB = 0,
    ADR = 1,
    EDU = 2,
    NAUTICA = 3,
}

public enum ETipoScheda
{
    AUTOSCUOLA = 0,
    FACSIMILE = 1,
    ARGOMENTO = 2,
    SEGNALATA = 3,
}

public enum ETipoSchedaPersonalizzata
{
    SCHEDA_DEFAULT = 0,
    SCHEDA_ESAME = 1,
    SCHEDA_ARGOMENTO = 2,
    SCHEDA_ESTRATTI = 3,
    SCHEDA_SENZA_RIPETIZIONI = 4,
    SCHEDA_RIPASSO = 5,
    SCHEDA_NUOVI = 6,
    SCHEDA_PREESAME = 7,
}

/// <summary>
/// Groups reuse 0 to 3. NON_PREVISTO, ESAME_FACILITATA, RIPASSO and ESTRATTI_SELEZIONATI_VELTARIO
/// are all 0, so the value alone does not show which group is meant.
/// </summary>
public enum ETipoSchedaPersonalizzataEsame
{
    NON_PREVISTO = 0,
    ESAME_FACILITATA = 0,
    ESAME_NORMALE = 1,
    ESAME_A_TEMPO = 2,
    ESAME_SENZACORREZIONE = 3,
    RIPASSO = 0,
    VISIONE = 1,
    ESTRATTI_SELEZIONATI_VELTARIO = 0,
    ESTRATTI_DIFFICILI_SCUOLA = 1,
    ESTRATTI_A_MANO = 2,
}

public enum ETipoSelezione
{
    CORSO = 0,
    ARGOMENTO = 1,
}
