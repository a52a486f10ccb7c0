using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PriviMex.Data;
using PriviMex.Model.Entities;
using PriviMex.Model.Entities.Badge;
using PriviMex.Model.Entities.Sheet;
using PriviMex.Repository;

namespace PriviMex.Services
{
    /// <summary>
    /// Keeps the exam and topic badge progress per code. Counters live on Codice, while badge rows
    /// are stored in their own repositories.
    /// </summary>
    public class BadgeService
    {
        private FacSimileBadgeRepository _facSimileBadgeRepository;
        private TopicBadgeRepository _topicBadgeRepository;
        private CodiceRepository _codiceRepository;

        public BadgeService(SDatabase db)
        {
            _facSimileBadgeRepository = new FacSimileBadgeRepository(db);
            _topicBadgeRepository = new TopicBadgeRepository(db);
            _codiceRepository = new CodiceRepository(db);
        }

        // Ritorna un badge completato se ne esiste uno.
        public async Task<Badge> UpdateBadgeAndReturnIfCompleted(Sheet sheet)
        {
            Badge badgeToShow = null;
            // Any sheet that is neither a practice exam nor a topic quiz leaves every counter
            // unchanged and returns null.
            if (sheet.IsFacSimile())
            {
                badgeToShow = await UpdateFacSimileBadge(sheet);
            }
            else if (sheet.IsArgomento())
            {
                badgeToShow = await UpdateTopicsBadge(sheet);
            }

            return badgeToShow;
        }

        /// <summary>
        /// Aggiorno il badge sull'esito dell'ultima scheda d'esame.
        /// </summary>
        /// <param name="sheet">Scheda d'esame .</param>
        /// <returns>Il badge completato da mostrare</returns>
        private async Task<Badge> UpdateFacSimileBadge(Sheet sheet)
        {
            Badge badgeToShow = null;

            FacSimileBadge facSimileBadge = await _facSimileBadgeRepository.GetFromCodiceAsync(sheet.ActiveCode.IdCodice);

            if (sheet.IsIdoneo())
            {
                badgeToShow = await UpdateFacSimileBadgeWhenSheetIsRight(facSimileBadge, sheet);
            }
            else
            {
                await UpdateFacSimileBadgeWhenSheetIsWrong(facSimileBadge, sheet.ActiveCode);
            }

            return badgeToShow;
        }

        // Aggiorno il badge quando l'esito della scheda corrente è idoneo.
        private async Task<Badge> UpdateFacSimileBadgeWhenSheetIsRight(FacSimileBadge facSimileBadge, Sheet sheet)
        {
            Badge badgeToShow = null;

            // Counters increase even when no badge row exists, and they are saved below in every
            // case.
            sheet.ActiveCode.FacSimileSheetCount += 1;
            sheet.ActiveCode.FacSimileErrorCount += sheet.GetErrorAndJumpedSum();

            if(facSimileBadge != null)
            {
                // Update receives the running totals. For example, after 3 passed sheets with 2, 0
                // and 1 errors it gets (3, 3).
                var completed = facSimileBadge.Update(sheet.ActiveCode.FacSimileErrorCount, sheet.ActiveCode.FacSimileSheetCount);

                // Aggiorno il badge corrente.
                await _facSimileBadgeRepository.UpdateAsync(facSimileBadge);

                if (completed)
                {
                    // Completion restarts both counters and opens a new badge for the code, while
                    // the completed one is kept for display.
                    sheet.ActiveCode.FacSimileSheetCount = 0;
                    sheet.ActiveCode.FacSimileErrorCount = 0;

                    // Inserisco un nuovo badge valido per il codice.
                    await _facSimileBadgeRepository.InsertNewAsync(sheet.ActiveCode.IdCodice);

                    // Mostra il badgeFacSimile.
                    badgeToShow = facSimileBadge;
                }                
            }

            // Salvo le modifiche anche sul codice.
            await _codiceRepository.UpdateBadgeCountersAsync(sheet.ActiveCode);

            return badgeToShow;
        }

        // Aggiorno il badge quando l'esito della scheda corrente è non idoneo.
        private async Task UpdateFacSimileBadgeWhenSheetIsWrong(FacSimileBadge facSimileBadge, Codice activeCode)
        {
            if (facSimileBadge != null)
            {
                facSimileBadge.Reset();

                // Salvo sul db dello smartphone.
                await _facSimileBadgeRepository.UpdateAsync(facSimileBadge);
            }

            // Salvo le modifiche anche sul codice.
            activeCode.FacSimileSheetCount = 0;
            activeCode.FacSimileErrorCount = 0;
            await _codiceRepository.UpdateBadgeCountersAsync(activeCode);
        }

        /// <summary>
        /// Aggiorno il badge sull'esito dell'ultima
        /// scheda d'esame avendo come voce di menù gli argomenti.
        /// </summary>
        /// <param name="sheet">Scheda d'esame .</param>
        /// <returns>Il badge completato da mostrare</returns>
        private async Task<Badge> UpdateTopicsBadge(Sheet sheet)
        {
            Badge badgeToShow = null;

            // This is the badge level from sheets done before this one. If the interval were 10,
            // sheet counts 0 to 9 map to level 1 and 10 maps to level 2.
            var index = sheet.ActiveCode.TopicsSheetCount / TopicsBadge.TopicsBadgeInterval + 1;

            // Anzichè prendersi il primo badge dalla verifica, carico il corretto basandomi sull'indice.
            TopicsBadge topicBadge = await _topicBadgeRepository.GetFromCodiceIdAndLevel(sheet.ActiveCode.IdCodice, index);

            // The increment happens after the level lookup, so the sheet that reaches the interval
            // still updates the previous level's badge.
            sheet.ActiveCode.TopicsSheetCount += 1;
            sheet.ActiveCode.TopicsErrorCount += sheet.GetErrorAndJumpedSum();

            // Subito prima dell'update, so che li avevo preventivamente resettati.
            await _codiceRepository.UpdateBadgeCountersAsync(sheet.ActiveCode);
            
            if(topicBadge != null)
            {
                // This also uses running totals. TopicsSheetCount is never reset, which keeps the
                // level index growing, and only errors are reset when the badge completes.
                var completed = topicBadge.Update(sheet.ActiveCode.TopicsErrorCount, sheet.ActiveCode.TopicsSheetCount);

                await _topicBadgeRepository.Update(topicBadge);

                // Se il badge è completato.
                if (completed)
                {
                    // Reset contatori su codice.
                    sheet.ActiveCode.TopicsErrorCount = 0;
                    await _codiceRepository.UpdateBadgeCountersAsync(sheet.ActiveCode);

                    // Mostra il badge
                    badgeToShow = topicBadge;
                }
            }

            return badgeToShow;
        }

        public async Task<List<FacSimileBadge>> GetFacSimileBadges(Codice activeCode)
        {
            return await _facSimileBadgeRepository.GetListFromCodiceAsync(activeCode.IdCodice);
        }

        public async Task<List<TopicsBadge>> GetTopicsBadges(Codice activeCode)
        {
            return await _topicBadgeRepository.GetListFromCodiceAsync(activeCode.IdCodice);
        }

        /// <summary>
        /// Sheet counts still advance so that the badge level index stays aligned if badges are
        /// enabled later; error counts are not touched.
        /// </summary>
        public async Task UpdateSheetCountWhenBadgesAreDisabled(Sheet sheet)
        {
            if(sheet.IsArgomento())
            {
                sheet.ActiveCode.TopicsSheetCount += 1;
                await _codiceRepository.UpdateBadgeCountersAsync(sheet.ActiveCode);
            }
            else if(sheet.IsFacSimile())
            {
                sheet.ActiveCode.FacSimileSheetCount += 1;
                await _codiceRepository.UpdateBadgeCountersAsync(sheet.ActiveCode);
            }
        }
    }
}
