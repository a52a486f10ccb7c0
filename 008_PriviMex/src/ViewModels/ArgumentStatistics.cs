namespace PriviMex.ViewModels
{
    /// <summary>
    /// How many wrong answers of a sheet fall in one topic.
    /// </summary>
    public class ArgumentStatistics
    {
        public int ArgumentId { get; set; }
        public int Count { get; set; }
    }
}
