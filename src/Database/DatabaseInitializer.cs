/*
 * Makes the database folder, then EnsureCreated builds the schema if no database exists.
 */
namespace SelvaTro.Database;

public static class DatabaseInitializer
{
    public static void EnsureDatabase()
    {
        Directory.CreateDirectory(Path.GetDirectoryName(SelvaTroDbContext.DatabasePath)!);
        using var db = new SelvaTroDbContext();
        db.Database.EnsureCreated();
    }
}
