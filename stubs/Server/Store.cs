// Stand-in for the drum app's backend database: the in-memory state of one server, loaded from seed.json.
using System.Text.Json;

namespace DrumLearn.Server;

public class User
{
    public string Id { get; set; }
    public string Account { get; set; }
    public string UserName { get; set; }
    public string Password { get; set; }
    public string Phone { get; set; }
    public string NickName { get; set; }
    public string RoleId { get; set; }
    public string Address { get; set; }
    public int Score { get; set; }
    public decimal Money { get; set; }
    public int Diamonds { get; set; }
    public int LevelCount { get; set; }
    public int CourseCount { get; set; }
    public double OnlineHours { get; set; }
    public string InvitationCode { get; set; }
    public string InviterId { get; set; }
    public List<string> Purchased { get; set; } = new();
}

public class Genre
{
    public string Id { get; set; }
    public string Name { get; set; }
}

public class Song
{
    public string Id { get; set; }
    public string Name { get; set; }
    public string CategoryId { get; set; }
    public decimal Price { get; set; }
    public int Difficulty { get; set; }
    public int UseCount { get; set; }
    public string Composer { get; set; }
    public string Lyricist { get; set; }
    public bool Accompaniment { get; set; }
    public string Created { get; set; }
}

public class LevelSong
{
    public string SongId { get; set; }
    public double Factor { get; set; }
}

public class Level
{
    public string Id { get; set; }
    public string Name { get; set; }
    public List<LevelSong> Songs { get; set; } = new();
}

public class Step
{
    public string Id { get; set; }
    public string SongId { get; set; }
    public string FullName { get; set; }
    public int SortCode { get; set; }
}

public class Course
{
    public string Id { get; set; }
    public List<Step> Steps { get; set; } = new();
}

public class Homework
{
    public string Id { get; set; }
    public string SongId { get; set; }
    public List<string> Students { get; set; } = new();
    public string Created { get; set; }
}

public class HomeworkRecord
{
    public string HomeworkId { get; set; }
    public string UserId { get; set; }
    public int Score { get; set; }
    public string Wrong { get; set; }
}

public class Challenge
{
    public string Id { get; set; }
    public string CreatorId { get; set; }
    public string ChallengedId { get; set; }
    public string SongId { get; set; }
    public int Score { get; set; }
    public int ChallengedScore { get; set; }
    public bool OK { get; set; }
    public string Created { get; set; }
}

public class Notice
{
    public string Id { get; set; }
    public string Title { get; set; }
    public string Content { get; set; }
    public string Created { get; set; }
}

public class StudyRecord
{
    public string UserId { get; set; }
    public string SongId { get; set; }
    public int GameType { get; set; }
    public int Score { get; set; }
    public string Created { get; set; }
}

public class Favourite
{
    public string Id { get; set; }
    public string UserId { get; set; }
    public string SongId { get; set; }
    public string Name { get; set; }
    public string Created { get; set; }
}

/// <summary>
/// Everything one server instance knows. Each instance reads its own copy of seed.json; the
/// tokens and SMS codes live only in memory.
/// </summary>
public class Store
{
    public string AppVersion { get; set; }
    public List<User> Users { get; set; } = new();
    public List<Genre> Genres { get; set; } = new();
    public List<Song> Songs { get; set; } = new();
    public List<Level> Levels { get; set; } = new();
    public List<Course> Courses { get; set; } = new();
    public List<Homework> Homework { get; set; } = new();
    public List<HomeworkRecord> HomeworkRecords { get; set; } = new();
    public List<Challenge> Challenges { get; set; } = new();
    public List<Notice> Notices { get; set; } = new();
    public List<StudyRecord> StudyRecords { get; set; } = new();
    public List<Favourite> Favourites { get; set; } = new();

    public readonly Dictionary<string, string> Tokens = new();
    public readonly Dictionary<string, (string Code, DateTime Issued)> SmsCodes = new();

    public static Store Load()
    {
        string dir = Path.GetDirectoryName(typeof(Store).Assembly.Location);
        return JsonSerializer.Deserialize<Store>(File.ReadAllText(Path.Combine(dir, "seed.json")));
    }

    public static string Now() => DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

    public User UserByToken(string token) =>
        token != null && Tokens.TryGetValue(token, out var id) ? UserById(id) : null;

    public User UserById(string id) => Users.Find(u => u.Id == id);

    public Song SongById(string id) => Songs.Find(s => s.Id == id);

    public string Login(User user)
    {
        string token = Guid.NewGuid().ToString("N");
        Tokens[token] = user.Id;
        return token;
    }

    /// <summary>"1" = bought, "0" = free (both show the download button), "" = not owned.</summary>
    public string Purchased(User user, Song song) =>
        user.Purchased.Contains(song.Id) ? "1" : song.Price == 0 ? "0" : "";

    /// <summary>Best score of each user on a song, highest first.</summary>
    public List<(User User, int Score)> SongRanking(string songId) =>
        StudyRecords.Where(r => r.SongId == songId)
            .GroupBy(r => r.UserId)
            .Select(g => (User: UserById(g.Key), Score: g.Max(r => r.Score)))
            .Where(x => x.User != null)
            .OrderByDescending(x => x.Score)
            .ToList();
}
