using System.IO;
using PriviMex.Model.Entities;
using PriviMex.Model.Entities.Badge;
using SQLite;
using Xamarin.Essentials;

namespace PriviMex.Data
{
    /// <summary>
    /// The app's local SQLite database: opens the file in the app's data folder and creates every
    /// table the entities declare, with their unique indexes.
    /// </summary>
    public class SDatabase
    {
        public const string DatabaseFileName = "privimex.db3";

        public SQLiteAsyncConnection Database { get; }

        public SDatabase() : this(Path.Combine(FileSystem.AppDataDirectory, DatabaseFileName))
        {
        }

        public SDatabase(string path)
        {
            Database = new SQLiteAsyncConnection(path);

            // CreateTable also adds columns and indexes missing from an older file.
            var connection = Database.GetConnection();
            using (connection.Lock())
            {
                connection.CreateTable<Listato>();
                connection.CreateTable<Lingua>();
                connection.CreateTable<Lezione>();
                connection.CreateTable<Argomento>();
                connection.CreateTable<Domanda>();
                connection.CreateTable<Risposta>();
                connection.CreateTable<DomandeConErrore>();
                connection.CreateTable<RisposteConErrore>();
                connection.CreateTable<Book>();
                connection.CreateTable<Corso>();
                connection.CreateTable<Gruppo>();
                connection.CreateTable<MacroModoQuiz>();
                connection.CreateTable<Scheda>();
                connection.CreateTable<Quiz>();
                connection.CreateTable<Candidato>();
                connection.CreateTable<Codice>();
                connection.CreateTable<Autoscuola>();
                connection.CreateTable<FacSimileBadge>();
                connection.CreateTable<TopicsBadge>();
            }
        }
    }
}
