/*
 * Builds the list of "what's new" entries for a bottom sheet, filtered by the kind of driving
 * school on the candidate's active code. Every entry is created up front, each tagged with an
 * EKid. The returned list starts with item17 and item18. It then takes the kid-specific entries
 * whose tag matches the candidate's kid, and ends with the agenda, error-review and flagged-quiz
 * entries. The order in which entries are added is the order of the returned list.
 */
using System.Collections.Generic;
using PriviMex.Dependencies;

namespace PriviMex.Util
{
	public static class WhatsNew
	{
        public static List<BottomSheetItem> Items()
        {
            // Tagged KB, so it is added only when the candidate's kid matches this entry's
            // GetKid() value.
            BottomSheetItem item1 = new BottomSheetItem
            {
                Kid = EKid.KB,
                Image = "wn_listato_tedesco.png",
                Title = "Listato KB in tedesco",
                Detail = "I quiz del listato KB sono anche in lingua tedesca (traduzione ufficiale a cura della Provincia di Bolzano): seleziona la bandiera tedesca nella funzione di scelta della lingua."
            };

            // Tagged SUP, and matched against the candidate's kid in the same way.
            BottomSheetItem item2 = new BottomSheetItem
            {
                Kid = EKid.SUP,
                Image = "wn_videolezioni_superiori.png",
                Title = "Patenti superiori - nuove videolezioni",
                Detail = "Nella sezione 'Videolezioni' puoi vedere quali sono i controlli e le manovre da effettuare durante l'esame di guida. Per ripassare la prima e la seconda fase della parte pratica."
            };

            // Tagged AM. Its check compares enum values directly and also admits candidates whose
            // kid is SCONOSCIUTO.
            BottomSheetItem item3 = new BottomSheetItem
            {
                Kid = EKid.AM,
                Image = "wn_video_moto.png",
                Title = "Patente AM – nuove videolezioni",
                Detail = "La circolare ministeriale di settembre 2019 ha modificato le regole della prova pratica per il conseguimento della patente AM. Le nuove videolezioni mostrano gli errori che causano la bocciatura all’esame pratico. Se commetti errori nelle prove di: Slalom, Otto, Passaggio in corridoio stretto, Frenatura con un ciclomotore a 2 ruote verrai bocciato e non più penalizzato."
            };

            // Tagged SCONOSCIUTO and appended with no kid check, like item5 and item13.
            BottomSheetItem item4 = new BottomSheetItem
            {
                Kid = EKid.SCONOSCIUTO,
                Image = "wn_agenda.png",
                Title = "Agenda",
                Detail = "Sezione dedicata alla visualizzazione delle attività proposte dall'autoscuola:\r\n1- calendario delle lezioni teoriche in aula e online\r\n2 - programmazione delle guide concordate con l'istruttore.\r\nPossibilità di sincronizzazione con il calendario personale.\r\nSistema di notifiche personalizzate."
            };

            BottomSheetItem item5 = new BottomSheetItem
            {
                Kid = EKid.SCONOSCIUTO,
                Image = "wn_ripasso.png",
                Title = "Ripasso errori",
                Detail = "All’interno dell’area “Quiz” è ora disponibile la funzione di ripasso errori, che ti permette di ripetere i quiz che hai sbagliato nelle schede per argomento e fac-simili."
            };

            BottomSheetItem item5b = new BottomSheetItem
            {
                Kid = EKid.SCONOSCIUTO,
                Image = "wn_interactive_classroom.png",
                Title = "Aula Interattiva",
                Detail = "Una nuova esperienza d’aula, interattiva e coinvolgente per relazionarsi con il docente. Partecipazione interattiva durante la lezione nella soluzione dei quiz, con valutazione immediata del livello di comprensione acquisito."
            };

            BottomSheetItem item6 = new BottomSheetItem
            {
                Kid = EKid.SCONOSCIUTO,
                Image = "wn_videovr.png",
                Title = "Video Realtà Virtuale",
                Detail = "All’interno dell’area “Materiale didattico”, per la patente A e B, sono stati inseriti i nuovi video in Realtà Virtuale. Indossa un visore VR e prova questa nuova esperienza didattica direttamente dal tuo smartphone."
            };

            BottomSheetItem item7 = new BottomSheetItem
            {
                Kid = EKid.SCONOSCIUTO,
                Image = "wn_landscape_mode.png",
                Title = "Modalità orizzontale",
                Detail = "È ora possibile utilizzare l’app anche in modalità orizzontale. Partendo dalla homepage fino alle schede quiz tutte pagine sono state riviste per essere utilizzate anche in orizzontale. Se hai qualche difficoltà nella lettura dei testi delle esercitazioni utilizzando l’app in verticale, potrai ora sfruttare questa nuova funzione per migliorarne la leggibilità."
            };

            BottomSheetItem item8 = new BottomSheetItem
            {
                Kid = EKid.SCONOSCIUTO,
                Image = "wn_badge.png",
                Title = "Condividi i tuoi successi!",
                Detail = "Durante la tua preparazione, in funzione dei tuoi risultati, ti verranno assegnati dei riconoscimenti che potrai condividere su Facebook con i tuoi amici. Vai alla bacheca per vedere tutti i tuoi successi ottenuti."
            };

            BottomSheetItem item9 = new BottomSheetItem
            {
                Kid = EKid.SCONOSCIUTO,
                Image = "wn_avatar.png",
                Title = "Avatar",
                Detail = "È ora possibile personalizzare l'avatar dell'app inserendo un'immagine già presente nel tuo dispositivo, oppure scattarti una nuova foto da assegnare al tuo profilo."
            };

            BottomSheetItem item10 = new BottomSheetItem
            {
                Kid = EKid.SCONOSCIUTO,
                Image = "wn_reminder.png",
                Title = "Promemoria esercitazione",
                Detail = "Nella pagina delle impostazioni potrai impostare un promemoria giornaliero per ricordarti a che ora del giorno esercitarti e proseguire nella tua preparazione."
            };

            BottomSheetItem item11 = new BottomSheetItem
            {
                Kid = EKid.SCONOSCIUTO,
                Image = "wn_feedback.png",
                Title = "Valutazione / Feedback",
                Detail = "Nella pagina delle impostazioni troverai due nuove funzioni, la prima di permetterà di esprimere una tua valutazione nell'esperienza di utilizzo dell'app, la seconda ti permetterà di segnalare malfunzionamenti o problemi direttamente al nostro team di sviluppo."
            };

            BottomSheetItem item12 = new BottomSheetItem
            {
                Kid = EKid.SCONOSCIUTO,
                Image = "wn_scan_code.png",
                Title = "Scansione codice",
                Detail = "Abbiamo semplificato la funzione di inserimento del codice di registrazione. È ora possibile scansionare direttamente il codice attraverso la fotocamera del tuo dispositivo."
            };

            BottomSheetItem item13 = new BottomSheetItem
            {
                Kid = EKid.SCONOSCIUTO,
                Image = "wn_sheet_error",
                Title = "Segnalazione quiz con errori",
                Detail = "Alcuni quiz rilasciati dal ministero contengono errori di traduzione o testuali. Un’icona di attenzione comparirà quando ti troverai di fronte a uno di questi quiz. Clicca sull'icona per avere una spiegazione completa dell'errore."
            };

            // Sets no Image, unlike the other entries.
            BottomSheetItem item14 = new BottomSheetItem
            {
                Kid = EKid.SCONOSCIUTO,
                Title = "Restyling grafico",
                Detail = "Abbiamo eseguito un completo restyling grafico dell'app, migliorando stili, controlli e icone!"
            };

            BottomSheetItem item15 = new BottomSheetItem
            {
                Kid = EKid.SCONOSCIUTO,
                Image = "wn_dravofen_drive",
                Title = "Simulatore",
                Detail = "Nuova sezione per l'autenticazione automatica alle lezioni sul simulatore DRAVOFEN Drive con la lettura diretta del codice QR mostrato all'inizio di ogni sessione di guida."
            };

            BottomSheetItem item16 = new BottomSheetItem
            {
                Kid = EKid.SCONOSCIUTO,
                Image = "wn_dravofen_qr",
                Title = "DRAVOFEN QR",
                Detail = "Nuova funzionalità per la lettura automatica di tutti i codici QR di DRAVOFEN (manuali, video VR, animazioni, brochure)."
            };

            BottomSheetItem item17 = new BottomSheetItem
            {
                Kid = EKid.SCONOSCIUTO,
                Image = "wn_dravofen_qr",
                Title = "DRAVOFEN QR",
                Detail = "Nuova funzionalità per la lettura automatica di tutti i codici QR di DRAVOFEN (manuali, video, animazioni, brochure) e per l'autenticazione automatica alle lezioni sul simulatore DRAVOFEN Drive con la lettura diretta del codice QR mostrato all'inizio di ogni sessione di guida."
            };

            BottomSheetItem item18 = new BottomSheetItem
            {
                Kid = EKid.SCONOSCIUTO,
                Image = "wn_interactive_classroom",
                Title = "Aula Interattiva - DRAVOFEN Meet",
                Detail = "Sezione dedicata al collegamento diretto delle funzioni DRAVOFEN Meet (lezioni in streaming) e Aula Interattiva (partecipazione alla risoluzione dei quiz durante le lezioni in presenza)."
            };

            // Reads the kid from the candidate's active code, so App.Candidate and CodiceAttivo
            // must be set before calling. The result is an int and is compared with each entry's
            // kid.
            int autoscuolaKid = App.Candidate.CodiceAttivo.GetKid();
            // These two entries lead the result for every candidate, before any kid-specific
            // entry.
            List<BottomSheetItem> items = new List<BottomSheetItem>
            {
                item17,
                item18,
            };
            // The SUP entry is added when the candidate's kid equals item2's GetKid() value, and
            // is placed ahead of the KB entry when both match.
            if (autoscuolaKid == item2.GetKid())
            {
                items.Add(item2);
            }
            if (autoscuolaKid == item1.GetKid())
            {
                items.Add(item1);
            }
            // The AM entry goes in for AM schools and for schools with an unknown kid, since both
            // are compared as the enum's int values.
            if (autoscuolaKid == (int)EKid.AM || autoscuolaKid == (int)EKid.SCONOSCIUTO)
            {
                items.Add(item3);
            }
            // These three are appended for every kid, so the result always ends with the agenda,
            // error-review and flagged-quiz entries in that order.
            items.Add(item4);
            items.Add(item5);

            items.Add(item13);

            return items;
        }
	}
}
