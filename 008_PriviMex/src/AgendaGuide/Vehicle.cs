namespace PriviMex.AgendaGuide
{
    /// <summary>
    /// A school vehicle a lesson is booked on.
    /// </summary>
    public class Vehicle
    {
        public int Id { get; set; }
        public string Description { get; set; }
        public string Plate { get; set; }

        public Vehicle()
        {
            // -1 marks a vehicle that was not read from data, as for Instructor.
            Id = -1;
            Description = string.Empty;
            Plate = string.Empty;
        }
    }
}
