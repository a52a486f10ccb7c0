using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PriviMex.Model.Entities;
using PriviMex.Model.Entities.MobileMgrService;
using PriviMex.Pages;
using PriviMex.Repository;
using PriviMex.Services;
using PriviMex.Util;
using SkiaSharp;
using Xamarin.Forms;
using Entry = Microcharts.Entry;

namespace PriviMex.ViewModels
{
    /// <summary>
    /// Statistics of the active code as the server computes them from the saved sheets: the errors
    /// of each fac-simile sheet with their averages, and the completion and error percentage of
    /// each topic. Tapping a bar chart opens one donut per topic.
    /// </summary>
    public class StatsViewModel : BaseViewModel
    {
        private const string CompletionColor = "#3E8CD8";
        private const string ErrorColor = "#D20613";
        private const string PassedColor = "#0DA03E";

        private Command _openDetailsCommand;

        public StatsViewModel(INavigation navigation)
        {
            Navigation = navigation;
            Title = Strings.StatisticsTitle;
        }

        public IEnumerable<string> ArgumentsName { get; private set; } = new string[0];

        public Entry[] ArgumentsCompletionEntries { get; private set; } = new Entry[0];

        public Entry[] ArgumentsPercentageErrorEntries { get; private set; } = new Entry[0];

        public Entry[] FacSimileErrorEntries { get; private set; } = new Entry[0];

        public int Last50FacSimileErrorAvg { get; private set; }

        public int TotalFacSimileErrorAvg { get; private set; }

        /// <summary>
        /// The lessons of the topics in the order of ArgumentsName, for their icons; empty when
        /// a topic's lesson is not on the device.
        /// </summary>
        public IList<Lezione> LessonList { get; private set; } = new List<Lezione>();

        public Command OpenDetailsCommand
        {
            get { return _openDetailsCommand ?? (_openDetailsCommand = new Command<EStatsType>(async (type) => await Navigation.PushAsync(new StatsDetailsPage(type, this)))); }
        }

        /// <summary>
        /// Downloads the statistics of the active code (GetStats2); throws StatsException when the
        /// server has none.
        /// </summary>
        public async Task LoadStats()
        {
            var code = App.Candidate.CodiceAttivo;
            Statistics stats = await new StatsService(App.MobileMgrManager).LoadStats(App.Candidate.GetId(), code.IdCodice);

            ArgumentsName = stats.LessonName;
            ArgumentsCompletionEntries = stats.ArgumentsCompletion.Select((value, i) => MakePercentageEntry(value, i, CompletionColor)).ToArray();
            ArgumentsPercentageErrorEntries = stats.ArgumentsErrorPercentage.Select((value, i) => MakePercentageEntry(value, i, ErrorColor)).ToArray();
            FacSimileErrorEntries = stats.FacSimileData.FacSimileErrors.Select(value => new Entry(value.Value)
            {
                // Esito 0 is a passed sheet.
                Color = SKColor.Parse(value.Esito == 0 ? PassedColor : ErrorColor),
                Label = value.Id.ToString(),
                ValueLabel = value.Value.ToString()
            }).ToArray();
            Last50FacSimileErrorAvg = stats.FacSimileData.Last50AverageErrors;
            TotalFacSimileErrorAvg = stats.FacSimileData.TotalAverageErrors;

            var lessons = await new LezioneRepository(App.Database).GetListFromListatoAsync(code.IdListato);
            var topicLessons = stats.ArgumentsCompletion.Select(value => lessons.FirstOrDefault(l => l.IdLezione == value.Id)).ToList();
            LessonList = topicLessons.Contains(null) ? new List<Lezione>() : topicLessons;
        }

        /// <summary>
        /// A topic's bar, labelled with its number in the summary table.
        /// </summary>
        private static Entry MakePercentageEntry(StatisticValue value, int index, string color)
        {
            return new Entry(value.Value)
            {
                Color = SKColor.Parse(color),
                Label = (index + 1).ToString(),
                ValueLabel = value.Value + "%"
            };
        }
    }
}
