/*
 * Builds and caches the home-page menu for one candidate. Load reads the books, courses, groups
 * and sheets of the active listing from repositories into a tree, adds fixed entries with ids -1,
 * 51, 52 and 53, and sums sheet counts per book type. Loaded blocks repeat loading until Reset
 * clears the state. UpdateSheet later writes a changed sheet into the cached tree, either by array
 * position into a listing book or into the custom book with Idb -1. PreloadCustomSheet counts
 * custom sheets by type pair before a load, and BuildCustomBook turns those counts into group
 * notifications.
 */
using PriviMex.Data;
using PriviMex.Exceptions;
using PriviMex.Model.Entities;
using PriviMex.Model.Entities.Badge;
using PriviMex.Model.Entities.Candidate;
using PriviMex.Repository;
using PriviMex.Services;
using PriviMex.SettingsService;
using PriviMex.Util;
using PriviMex.Views.Item;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace PriviMex.Model.Managers
{
    /// <summary>
    /// Counter for one pair of custom sheet type values. PreloadCustomSheet fills it, and
    /// BuildCustomBook reads it to set a group's notification count.
    /// </summary>
    public class CustomSheetHelper
    {
        public int Tipo1 { get; set; }

        public int Tipo2 { get; set; }

        public int Count { get; set; }
    }

    /// <summary>
    /// UpdateCustomSheet uses GroupId as an index into the custom course's Gruppi array, and that
    /// array is built in the order of Gruppo.CustomSheetGroups.
    /// </summary>
    public class CustomSheetGroup
    {
        public int GroupId { get; set; }
        
        public ETipoSchedaPersonalizzata TipoSchedaPersonalizzata { get; set; }

        public ETipoSchedaPersonalizzataEsame TipoSchedaPersonalizzataEsame { get; set; }

        public string Name { get; set; }

        public string Icon { get; set; }
    }

    public class BookInfo
    {
        /// <summary>
        /// Null after Reset. Load sets it to the loaded books or to an empty list, and the custom
        /// school-quiz book is appended to it.
        /// </summary>
        private List<Book> _dravofenBooks;
        private BookRepository _bookRepository;
        private CorsoRepository _corsoRepository;
        private GruppoRepository _gruppoRepository;
        private LezioneRepository _lezioneRepository;
        private SchedaRepository _schedaRepository;
        private readonly ILocalSettingsService _localSettingsService;
        /// <summary>
        /// Reset does not clear this buffer, so counts from PreloadCustomSheet remain across
        /// reloads.
        /// </summary>
        private List<CustomSheetHelper> _customSheetBuffer = new List<CustomSheetHelper>();

        public bool Loaded { get; set; }
        public int ListingId { get; set; }
        
        public int FacSimileSheetsCount { get; private set; }

        public int TopicSheetsCount { get; private set; }

        public int DifficultSheetsCount { get; private set; }

        public List<BookItem> ItemsForHomePageMenu { get; }
        public List<BookItem> MediaItemsForHomePageMenu { get; }


        /// <summary>
        /// All repositories share the one database passed in. Reset then puts the instance in its
        /// unloaded state.
        /// </summary>
        public BookInfo(SDatabase db)
        {
            ItemsForHomePageMenu = new List<BookItem>();
            MediaItemsForHomePageMenu = new List<BookItem>();
            _bookRepository = new BookRepository(db);
            _corsoRepository = new CorsoRepository(db);
            _gruppoRepository = new GruppoRepository(db);
            _lezioneRepository = new LezioneRepository(db);
            _schedaRepository = new SchedaRepository(db);
            _localSettingsService = new LocalSettingsService();

            Reset();
        }

        public void Reset()
        {
            _dravofenBooks = null;
            ItemsForHomePageMenu.Clear();
            MediaItemsForHomePageMenu.Clear();
            // A ListingId of -1 marks the unloaded state, and PreloadCustomSheet counts only while
            // it holds this value.
            ListingId = -1;
            FacSimileSheetsCount = 0;
            TopicSheetsCount = 0;
            DifficultSheetsCount = 0;
            Loaded = false;
        }
        
        /// <summary>
        /// Steps run in order. Listing books load first, then the id-52 item for a DemoCandidate,
        /// then the school quiz, statistics and video items. TopicsBadge receives the topic sheet
        /// total only after all counting is done.
        /// </summary>
        public async Task Load(ICandidate candidate)
        {
            if (Loaded)
            {
                return;
            }

            // CodiceAttivo must be set; its IdListato scopes every repository query that follows.
            ListingId = candidate.CodiceAttivo.IdListato;

            if (candidate.HasDravofenBooks())
            {
                await LoadDravofenBooks(candidate);
                if (candidate is DemoCandidate)
                {
                    await CreateFindSchoolBookItem(candidate);
                }
            }
            else
            {
                // Even without listing books an empty list is needed, because the custom
                // school-quiz book is added to it.
                CreateDravofenBooks();
            }

            await LoadStandardItems(candidate);
            TopicsBadge.Config(TopicSheetsCount);
            Loaded = true;
        }

        private void CreateDravofenBooks()
        {
            if (_dravofenBooks == null)
            {
                _dravofenBooks = new List<Book>();
            }
        }

        //Check to get a correct indexes for the Books
        public bool BookItemExists(BookItem bookItem) => ItemsForHomePageMenu.Where(bi => bi.IdBook == bookItem.IdBook).FirstOrDefault() != null;

        /// <summary>
        /// Throws if no books have been loaded yet, since _dravofenBooks is null until Load.
        /// </summary>
        public Book GetBook(BookItem bookItem)
        {
            // Returns null when no cached book has the item's IdBook.
            return _dravofenBooks.Where(book => book.Idb == bookItem.IdBook).FirstOrDefault();
        }

        private async Task CreateFindSchoolBookItem(ICandidate candidate)
        {
            BookItem findSchoolBookItem = new BookItem
            {
                IdBook = 52,
                Name = "Trova l'autoscuola",
                Message = "Ottieni il codice di attivazione",
                Index = 0
            };

            // Only id -1 builds a book, so this item is simply appended to the menu.
            await CreateCustomItemForHomePageMenu(findSchoolBookItem, candidate);
        }

        /// <summary>
        /// Statistics and school quiz are added only for FullAccessCandidate, and video entries
        /// only when HasMedia is true.
        /// </summary>
        private async Task LoadStandardItems(ICandidate candidate)
        {
            if (candidate is FullAccessCandidate)
            {
                await CreateSchoolQuizAndStatisticsBookItem(candidate);
            }

            if (!candidate.HasMedia())
            {
                return;
            }

            await CreateMediaBookItem(candidate);
        }

        private async Task CreateSchoolQuizAndStatisticsBookItem(ICandidate candidate)
        {
            var schoolQuizBookItem = new BookItem
            {
                IdBook = -1,
                Name = "Quiz dell'autoscuola",
                Message = "I quiz personalizzati",
                Index = 0
            };

            var statisticsBookItem = new BookItem
            {
                IdBook = 51,
                Name = "Statistiche",
                Message = "Controlla il tuo andamento",
                Index = 0
            };

            // The school quiz is added before statistics, so it comes first in the menu list.
            await CreateCustomItemForHomePageMenu(schoolQuizBookItem, candidate);
            await CreateCustomItemForHomePageMenu(statisticsBookItem, candidate);
        }

        private async Task CreateMediaBookItem(ICandidate candidate)
        {
            var mediaBookItem = new BookItem
            {
                IdBook = 53,
                Name = "Videolezioni",
                Message = "Videolezioni",
                Index = 0
            };

            // The header item goes into ItemsForHomePageMenu, while each section goes into
            // MediaItemsForHomePageMenu.
            await CreateCustomItemForHomePageMenu(mediaBookItem, candidate);

            // Sections get a running Index of 0, 1, 2 and so on, all with IdBook 53. Player 1
            // picks ic_video_vr.png, and any other value picks ic_video_blu.png.
            int index = 0;
            foreach (var section in candidate.Media.Data)
            {
                var mediaItemForHomePageMenu = new BookItem
                {
                    IdBook = 53,
                    Name = section.Description,
                    MediaPlayer = section.Player,
                    Message = "Videolezioni",
                    Index = index++,
                    IconSource = section.Player == 1 ? MediaService.ResolveOSImagePath("ic_video_vr.png") : MediaService.ResolveOSImagePath("ic_video_blu.png")
                };

                CreateMediaItemForHomePageMenu(mediaItemForHomePageMenu);
            }
        }
        
        private async Task LoadDravofenBooks(ICandidate candidate)
        {
            _dravofenBooks = await LoadBooks(candidate);

            foreach (var book in _dravofenBooks)
            {
                // MakeMessage needs Corsi, which LoadBooks has already filled, and it must run
                // before the menu item copies Message.
                book.MakeMessage();
                MakeBookItemForHomePageMenuAndUpdateSheetsCount(book);
            }
        }

        private void MakeBookItemForHomePageMenuAndUpdateSheetsCount(Book book)
        {
            // A book whose Idb is not 0, 1 or 2 still gets a menu item, but with an empty name.
            string name = string.Empty;
            if (book.Idb == 0)
            {
                name = "Quiz per argomento";
                TopicSheetsCount += book.GetSheetsCount();
            }
            else if (book.Idb == 1)
            {
                name = "Quiz fac-simili";
                FacSimileSheetsCount += book.GetSheetsCount();
            }
            else if (book.Idb == 2)
            {
                name = "Quiz difficili";
                // The two counts above add up across books with the same Idb, but this one is
                // overwritten, so the last book with Idb 2 sets it.
                DifficultSheetsCount = book.GetSheetsCount();
            }

            var item = new BookItem
            {
                IdBook = book.Idb,
                Name = name,
                Message = book.Message,
                Index = 0
            };

            ItemsForHomePageMenu.Add(item);
        }
        
        /// <summary>
        /// Builds the tree with one awaited query per book, per course and per group, run in
        /// sequence. Each group also gets an icon path, is enabled and receives the sheets for this
        /// candidate and active code.
        /// </summary>
        private async Task<List<Book>> LoadBooks(ICandidate candidate)
        {
            var books = await _bookRepository.GetListFromListatoAsync(ListingId);

            foreach (var book in books)
            {
                var courses = (await _corsoRepository
                    .GetListFromListatoAndBookAsync(ListingId, book.Idb)).ToArray();

                foreach (var course in courses)
                {
                    var groups = (await _gruppoRepository
                        .GetListFromListatoAndBookAndCorsoAsync(ListingId, course.Idb, course.Idc)).ToArray();

                    foreach (var group in groups)
                    {
                        group.IconPath = await GetIconPath(group.Lezione, group.Idb, ListingId);
                        group.Enabled = true;
                        var sheets = (await _schedaRepository
                            .GetSheetItemsFromListatoAndCandidatoAndCodiceAsync(ListingId, candidate.GetId(), candidate.CodiceAttivo.IdCodice, group)).ToArray();
                        group.Schede = sheets;
                    }

                    course.Gruppi = groups;
                }

                book.Corsi = courses;
            }

            return books;
        }

        /// <summary>
        /// Book 1 uses a fixed local icon and skips the lesson lookup. Otherwise the lesson's Icon
        /// is appended to the base URI, or an empty string is returned when no lesson in the
        /// listing matches lessonId.
        /// </summary>
        private async Task<string> GetIconPath(int lessonId, int idBook, int listingId)
        {
            if (idBook == 1)
            {
                return MediaService.ResolveOSImagePath("ic_fac_simile.png").File;
            }

            var lezione = await _lezioneRepository.GetFromListatoAndIdDravofenAsync(listingId, lessonId);

            return lezione == null ? string.Empty : BaseUri.GetBaseUri() + lezione.Icon;
        }

        /// <summary>
        /// BelongsToADravofenBook decides whether the sheet goes into a listing book or into the
        /// custom book.
        /// </summary>
        public void UpdateSheet(Scheda scheda)
        {
            if (scheda.BelongsToADravofenBook())
            {
                UpdateBookSheet(scheda);
                return;
            }

            UpdateCustomSheet(scheda);
        }

        /// <summary>
        /// When no cached book has the sheet's Idb, the update is dropped. Idc and Idg serve
        /// directly as indices into Corsi and Gruppi.
        /// </summary>
        private void UpdateBookSheet(Scheda scheda)
        {
            var book = _dravofenBooks.Where(book => book.Idb == scheda.Idb).FirstOrDefault();

            if (book == null)
            {
                return;
            }

            book.Corsi[scheda.Idc].Gruppi[scheda.Idg].UpdateSheetItem(scheda);
        }

        /// <summary>
        /// The sheet's Tipo1 and Tipo2 pair selects the custom group. An unknown pair, or no book
        /// with Idb -1 (as when no school-quiz item was built), ends the update silently.
        /// </summary>
        private void UpdateCustomSheet(Scheda scheda)
        {
            var customSheetGroup = Gruppo.CustomSheetGroups.Where(group => (int)group.TipoSchedaPersonalizzata == scheda.Tipo1
                                                            && (int)group.TipoSchedaPersonalizzataEsame == scheda.Tipo2).FirstOrDefault();

            if (customSheetGroup == null)
            {
                return;
            }

            var book = _dravofenBooks.Where(book => book.Idb == -1).FirstOrDefault();

            if (book != null)
            {
                book.Corsi[0].Gruppi[customSheetGroup.GroupId].UpdateCustomSheet(scheda);
            }
        }
        
        
        /// <summary>
        /// Only the school-quiz entry builds a book; it is added to _dravofenBooks so that
        /// UpdateCustomSheet can find it later by Idb -1.
        /// </summary>
        private async Task CreateCustomItemForHomePageMenu(BookItem bookItem, ICandidate candidate)
        {
            if (bookItem.IdBook == -1)
            {
                var book = await BuildCustomBook(bookItem, candidate);
                bookItem.Message = book.Message;
                // The new book is appended so that UpdateCustomSheet can find it later by Idb -1.
                _dravofenBooks.Add(book);
            }
            
            ItemsForHomePageMenu.Add(bookItem);
        }

        /// <summary>
        /// Builds one course whose groups follow Gruppo.CustomSheetGroups in order, each with Idb
        /// -1, Idc 0, Idg from GroupId, and sheets fetched by type pair. At the end, MakeMessage
        /// overwrites the copied message with the progress text.
        /// </summary>
        private async Task<Book> BuildCustomBook(BookItem bookItem, ICandidate candidate)
        {
            var book = new Book();
            var ret = new List<Corso>();
            var corso = new Corso { Name = "Quiz dell'autoscuola" };
            var gruppi = new List<Gruppo>();

            foreach (var customSheetGroup in Gruppo.CustomSheetGroups)
            {
                var group = new Gruppo
                {
                    Name = customSheetGroup.Name,
                    Idb = -1,
                    Idc = 0,
                    Idg = customSheetGroup.GroupId,
                    IconPath = customSheetGroup.Icon,
                    Enabled = true
                };

                var sheets = (await _schedaRepository.GetCustomSheetItemsAsync(candidate.GetId(), candidate.CodiceAttivo.IdListato, customSheetGroup.TipoSchedaPersonalizzata, customSheetGroup.TipoSchedaPersonalizzataEsame))
                      .ToArray();
                
                group.Schede = sheets;

                // For example, if PreloadCustomSheet saw three sheets with this pair, the group
                // gets HasNotification set and a NotificationCount of 3.
                var customSheetHelper = _customSheetBuffer.Where(customSheetHelper => customSheetHelper.Tipo1 == (int)customSheetGroup.TipoSchedaPersonalizzata &&
                                customSheetHelper.Tipo2 == (int)customSheetGroup.TipoSchedaPersonalizzataEsame).FirstOrDefault();

                if (customSheetHelper != null)
                {
                    group.HasNotification = true;
                    group.NotificationCount = customSheetHelper.Count;
                }

                gruppi.Add(group);
            }
            
            corso.Gruppi = gruppi.ToArray();
            ret.Add(corso);
            
            book.Corsi = ret.ToArray();
            book.Idb = bookItem.IdBook;
            book.Listato = ListingId;
            book.Name = bookItem.Name;
            book.Message = bookItem.Message;
            book.MakeMessage();
            
            return book;
        }
        
        private void CreateMediaItemForHomePageMenu(BookItem bookItem)
        {
            MediaItemsForHomePageMenu.Add(bookItem);
        }


        /// <summary>
        /// Counts only while ListingId is -1, that is, before Load or after Reset. Once a listing
        /// is loaded the call does nothing. The first sheet of a pair adds a helper with Count 0,
        /// and every call then increments it, so two sheets of one pair give Count 2.
        /// </summary>
        public void PreloadCustomSheet(Scheda scheda)
        {
            if (ListingId != -1)
            {
                return;
            }

            var customSheetHelper = _customSheetBuffer.Where(customSheetHelper => customSheetHelper.Tipo1 == scheda.Tipo1 &&
                                customSheetHelper.Tipo2 == scheda.Tipo2).FirstOrDefault();

            if (customSheetHelper == null)
            {
                customSheetHelper = new CustomSheetHelper
                {
                    Tipo1 = scheda.Tipo1,
                    Tipo2 = scheda.Tipo2,
                    Count = 0
                };

                _customSheetBuffer.Add(customSheetHelper);
            }

            customSheetHelper.Count++;
        }
    }
}
