// Stand-in for the drum app's backend (the hosts InterfaceUrl names): every endpoint the client calls, and the song files.
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using static DrumLearn.Server.Call;

namespace DrumLearn.Server;

public static class DrumServer
{
    /// <summary>
    /// Builds the server with its own fresh copy of seed.json and maps every endpoint. Start it
    /// with Run() or StartAsync(); with <c>--urls http://127.0.0.1:0</c> the bound address is in
    /// <c>app.Urls</c> after the start.
    /// </summary>
    public static WebApplication Build(string[] args)
    {
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions
        {
            Args = args,
            ApplicationName = typeof(DrumServer).Assembly.GetName().Name
        });
        var store = Store.Load();
        // The state, for a host in the same process (the tests) to read.
        builder.Services.AddSingleton(store);
        var app = builder.Build();

        void Api(string path, Func<Call, IResult> handler) =>
            app.MapMethods(path, new[] { "GET", "POST" }, async (HttpRequest request) =>
            {
                var sent = await ReadArgs(request);
                lock (store)
                    return handler(new Call(store, sent, request));
            });

        // ----- login -----
        Api("/API/AfricaUser/GetAfVersion", c =>
            string.IsNullOrEmpty(c.Store.AppVersion) ? Reply("Faile", string.Empty) : Reply("Version", c.Store.AppVersion));

        Api("/API/AfricaUser/GetAfYZM", c =>
        {
            string phone = c.Str("phone");
            if (string.IsNullOrWhiteSpace(phone))
                return Reply("Faile", "手机号码不能为空");
            string code = Random.Shared.Next(0, 1000000).ToString("D6");
            c.Store.SmsCodes[phone] = (code, DateTime.Now);
            Console.WriteLine($"SMS to {phone}: {code}");
            return Reply("Success", new { phone });
        });

        Api("/API/AfricaUser/CheckLogin_Person", c =>
        {
            var s = c.Store;
            string name = c.Str("UserName");
            User user;
            if (c.Has("Passwrod"))
            {
                user = s.Users.Find(u => u.Account == name || u.Phone == name);
                if (user == null || !string.Equals(user.Password, c.Str("Passwrod"), StringComparison.OrdinalIgnoreCase))
                    return Reply("Faile", "用户名或密码错误");
            }
            else
            {
                // Phone login: the code sent (yzm) must be the one issued to this phone in the last 10 minutes.
                if (string.IsNullOrEmpty(name) || !s.SmsCodes.TryGetValue(name, out var sms)
                    || DateTime.Now - sms.Issued > TimeSpan.FromMinutes(10)
                    || c.Str("yzm") != sms.Code)
                    return Reply("Faile", "验证码错误");
                s.SmsCodes.Remove(name);
                user = s.Users.Find(u => u.Phone == name || u.Account == name);
                if (user == null)
                {
                    user = new User
                    {
                        Id = "u-" + Guid.NewGuid().ToString("N")[..8], Account = name, UserName = name, Phone = name,
                        Password = Md5("123456"), InvitationCode = NewInvitationCode(s)
                    };
                    s.Users.Add(user);
                }
            }
            return Reply("Success", new
            {
                user.UserName, Token = s.Login(user), user.Account, F_NickName = user.NickName, user.RoleId,
                F_Address = user.Address, F_MobilePhone = user.Phone, user.Score, Money = (double)user.Money,
                user.Diamonds, F_SongCount = user.Purchased.Count, F_LevelCount = user.LevelCount,
                F_CourseCount = user.CourseCount
            });
        });

        // ----- course levels (CategoryUI) -----
        Api("/API/SongInfo/GetCategoryList", c =>
            c.User == null ? NoLogin() : Reply("Success", c.Store.Levels.Select(l => new { F_Id = l.Id, F_Name = l.Name })));

        Api("/API/AfricaUser/GetSongsList", c =>
        {
            if (c.User == null) return NoLogin();
            var level = c.Store.Levels.Find(l => l.Id == c.Str("CategoryId"));
            if (level == null) return NoData();
            return Reply("Success", level.Songs
                .Select(ls => (ls.Factor, Song: c.Store.SongById(ls.SongId)))
                // A priced song only for a user who owns it: the course page gives no shop song away.
                .Where(x => x.Song != null && (x.Song.Price == 0 || c.User.Purchased.Contains(x.Song.Id)))
                .Select(x => new
                {
                    F_Id = x.Song.Id, F_Name = x.Song.Name, F_Price = x.Factor,
                    F_Midi_Path = ChartUrl(c, x.Song), F_Audio_Example = ExampleUrl(c, x.Song)
                }));
        });

        // ----- song shop -----
        Api("/API/SongInfo/ShopSongsByCategoryIdOrder", c =>
        {
            if (c.User == null) return NoLogin();
            var songs = c.Store.Songs.Where(x => x.CategoryId == c.Str("CategoryId"));
            songs = c.Str("SortType") switch
            {
                "Difficult_H" => songs.OrderByDescending(x => x.Difficulty),
                "Difficult_L" => songs.OrderBy(x => x.Difficulty),
                "Hot_H" => songs.OrderByDescending(x => x.UseCount),
                "Hot_L" => songs.OrderBy(x => x.UseCount),
                "Price_H" => songs.OrderByDescending(x => x.Price),
                "Price_L" => songs.OrderBy(x => x.Price),
                _ => songs
            };
            return SongPage(c, songs.ToList());
        });

        Api("/API/SongInfo/GetSongsByKeyWords", c =>
        {
            if (c.User == null) return NoLogin();
            string category = c.Str("CategoryId");
            string words = c.Str("Keywords") ?? string.Empty;
            bool Matches(string field) => field != null && field.Contains(words, StringComparison.OrdinalIgnoreCase);
            return SongPage(c, c.Store.Songs
                .Where(x => string.IsNullOrEmpty(category) || x.CategoryId == category)
                .Where(x => Matches(x.Name) || Matches(x.Composer) || Matches(x.Lyricist))
                .ToList());
        });

        Api("/API/User/Checkbalance", c =>
        {
            var user = c.User;
            if (user == null) return NoLogin();
            if (!decimal.TryParse(c.Str("Money"), NumberStyles.Float, CultureInfo.InvariantCulture, out decimal money))
                return Reply("RequestInfoError", "RequestInfoError");
            return money <= user.Money ? Reply("BalanceAdequate", "BalanceAdequate") : Reply("BalanceLess", "BalanceLess");
        });

        Api("/API/SongInfo/PostBuySongs", c =>
        {
            var user = c.User;
            if (user == null) return NoLogin();
            if (c.Has("Type") && c.Str("Type") != "0")
                return Reply("RequestInfoError", "RequestInfoError");
            var songs = (c.Str("F_SongId") ?? string.Empty)
                .Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
                .Select(c.Store.SongById).ToList();
            if (songs.Count == 0 || songs.Contains(null)) return NoData();
            var toBuy = songs.Distinct().Where(x => !user.Purchased.Contains(x.Id)).ToList();
            decimal total = toBuy.Sum(x => x.Price);
            if (total > user.Money)
                return Reply("BalanceLess", "BalanceLess");
            user.Money -= total;
            user.Purchased.AddRange(toBuy.Select(x => x.Id));
            return Reply("Success", "Success");
        });

        Api("/API/SongInfo/GetNEWSongsArray", c =>
            Reply("Success", c.Store.Songs.OrderByDescending(x => x.Created).Take(10).Select(x => new { F_Id = x.Id, name = x.Name })));

        Api("/API/Notice/GetNoticeList", c =>
            Reply("Success", c.Store.Notices.OrderByDescending(n => n.Created)
                .Select(n => new { F_Id = n.Id, F_Title = n.Title, F_Content = n.Content, F_CreatorTime = n.Created })));

        // ----- rankings -----
        Api("/API/AfricaUser/GetUserRanking", c => UserRanking(c, c.Str("Type")));

        // ----- playing: study records and challenges -----
        Api("/API/AfricaUser/AddSongStudyRecord", c =>
        {
            var s = c.Store;
            var user = c.User;
            if (user == null) return NoLogin();
            var song = s.SongById(c.Str("F_SongID"));
            if (song == null) return NoData();
            int score = c.Int("F_Score");
            s.StudyRecords.Add(new StudyRecord
            {
                UserId = user.Id, SongId = song.Id, GameType = c.Int("F_GameType"), Score = score, Created = Store.Now()
            });
            song.UseCount++;
            user.Score += score;
            // Playing a song that is homework records the homework (best score kept).
            foreach (var hw in s.Homework.Where(h => h.SongId == song.Id && h.Students.Contains(user.Id)))
            {
                var rec = s.HomeworkRecords.Find(r => r.HomeworkId == hw.Id && r.UserId == user.Id);
                if (rec == null)
                    s.HomeworkRecords.Add(new HomeworkRecord { HomeworkId = hw.Id, UserId = user.Id, Score = score, Wrong = string.Empty });
                else
                    rec.Score = Math.Max(rec.Score, score);
            }
            // The others' best scores: the client adds the player's own entry itself.
            return Reply("Success", s.SongRanking(song.Id).Where(x => x.User != user)
                .Select(x => new { Name = x.User.UserName, x.Score, Songid = song.Id }));
        });

        Api("/API/AfricaUser/GetChallenged", c =>
        {
            var s = c.Store;
            var user = c.User;
            if (user == null) return NoLogin(401);
            // The other user this one has the fewest challenges with (seed order on a tie).
            var opponent = s.Users.Where(u => u != user)
                .OrderBy(u => s.Challenges.Count(ch => (ch.CreatorId == user.Id && ch.ChallengedId == u.Id)
                                                    || (ch.CreatorId == u.Id && ch.ChallengedId == user.Id)))
                .FirstOrDefault();
            return opponent == null ? NoData(200) : Reply("Success", opponent.Id + "&" + opponent.UserName);
        });

        Api("/API/AfricaUser/AddChallenged", c =>
        {
            var s = c.Store;
            var user = c.User;
            if (user == null) return NoLogin(401);
            var opponent = s.UserById(c.Str("F_Challenged"));
            var song = s.SongById(c.Str("F_SongID"));
            if (opponent == null || opponent == user || song == null) return NoData(404);
            var ch = new Challenge
            {
                Id = Guid.NewGuid().ToString(), CreatorId = user.Id, ChallengedId = opponent.Id, SongId = song.Id,
                Score = c.Int("F_Score"), Created = Store.Now()
            };
            s.Challenges.Add(ch);
            return Reply("Success", PkJson(s, ch));
        });

        Api("/API/AfricaUser/UpdateChallenged", c =>
        {
            var user = c.User;
            if (user == null) return NoLogin(401);
            var ch = c.Store.Challenges.Find(x => x.Id == c.Str("F_Id"));
            if (ch == null || ch.ChallengedId != user.Id || ch.OK) return NoData(404);
            ch.ChallengedScore = c.Int("F_ChallengedScore");
            ch.OK = true;
            return Reply("Success", PkJson(c.Store, ch));
        });

        Api("/API/AfricaUser/GetChallengedList", c =>
        {
            var user = c.User;
            if (user == null) return NoLogin();
            return Reply("Success", c.Store.Challenges.AsEnumerable().Reverse()
                .Where(ch => ch.CreatorId == user.Id || ch.ChallengedId == user.Id)
                .OrderByDescending(ch => ch.Created)
                .Select(ch => PkJson(c.Store, ch)));
        });

        // ----- favourites -----
        Api("/API/AfricaUser/AddAfShoucang", c =>
        {
            var user = c.User;
            if (user == null) return NoLogin();
            var song = c.Store.SongById(c.Str("F_SongID"));
            if (song == null) return NoData();
            if (c.Store.Favourites.Any(f => f.UserId == user.Id && f.SongId == song.Id))
                return Reply("Exsit", "Exsit");
            c.Store.Favourites.Add(new Favourite
            {
                Id = Guid.NewGuid().ToString(), UserId = user.Id, SongId = song.Id,
                Name = c.Str("F_Name") ?? song.Name, Created = Store.Now()
            });
            return Reply("Success", "Success");
        });

        // ----- profile and invitations -----
        Api("/API/AfricaUser/UpdateUserName", c =>
        {
            var user = c.User;
            if (user == null) return NoLogin();
            string name = c.Str("Name");
            // '&' would break GetChallenged's "id&name" reply.
            if (string.IsNullOrWhiteSpace(name) || name.Contains('&')) return NoData();
            if (c.Store.Users.Any(u => u != user && string.Equals(u.UserName, name, StringComparison.OrdinalIgnoreCase)))
                return Reply("Exsit", "Exsit");
            user.UserName = name;
            return Reply("Success", "Success");
        });

        Api("/API/AfricaUser/GetInvitation", c =>
            c.User == null ? NoLogin() : Reply("Success", Invitation(c.Store, c.User)));

        Api("/API/AfricaUser/UpdateInvitation", c =>
        {
            var user = c.User;
            if (user == null) return NoLogin();
            string code = c.Str("Code")?.Trim();
            if (string.IsNullOrEmpty(code) || user.InviterId != null)
                return Reply("RequestInfoError", "RequestInfoError");
            var inviter = c.Store.Users.Find(u => string.Equals(u.InvitationCode, code, StringComparison.OrdinalIgnoreCase));
            if (inviter == null) return NoData();
            if (inviter == user || inviter.InviterId == user.Id)
                return Reply("NoData1", "NoData1");
            user.InviterId = inviter.Id;
            return Reply("Success", Invitation(c.Store, user));
        });

        // ----- homework, records, lessons -----
        Api("/API/HomeWork/GetStuHomeWorkList", c =>
        {
            var user = c.User;
            if (user == null) return NoLogin();
            var list = c.Store.Homework.Where(h => h.Students.Contains(user.Id))
                .Select(h => (h, Song: c.Store.SongById(h.SongId))).Where(x => x.Song != null).ToList();
            if (list.Count == 0) return Reply("Success", "NoData");
            return Reply("Success", list.Select(x => new
            {
                F_Id = x.h.Id, F_SongId = x.Song.Id, F_Name = x.Song.Name, F_Midi_Path = ChartUrl(c, x.Song),
                F_Audio_Example = ExampleUrl(c, x.Song), F_Audio_Accompany = AccompanyUrl(c, x.Song)
            }));
        });

        Api("/API/HomeWork/GetHomeWorkRecordByStuToken", c =>
        {
            var user = c.User;
            if (user == null) return NoLogin();
            var rec = c.Store.HomeworkRecords.Find(r => r.HomeworkId == c.Str("HomeWorkId") && r.UserId == user.Id);
            if (rec == null) return Reply("Success", "NoData");
            return Reply("Success", new { Score = rec.Score.ToString(CultureInfo.InvariantCulture), Wrong = rec.Wrong ?? string.Empty });
        });

        Api("/API/HomeWork/GetStuStadyByStuToken", c =>
        {
            var s = c.Store;
            var user = c.User;
            if (user == null) return NoLogin();
            var records = s.StudyRecords.AsEnumerable().Reverse().Where(r => r.UserId == user.Id)
                .Select(r => (r, Song: s.SongById(r.SongId))).Where(x => x.Song != null)
                .OrderByDescending(x => x.r.Created).ToList();
            if (records.Count == 0) return Reply("Success", "NoData");
            return Reply("Success", records.Select(x => new
            {
                Score = x.r.Score.ToString(CultureInfo.InvariantCulture),
                CName = s.Genres.Find(g => g.Id == x.Song.CategoryId)?.Name ?? string.Empty,
                Name = x.Song.Name,
                F_CreatorTime = x.r.Created
            }));
        });

        Api("/API/AfricaUser/GetStudyCourseByfid", c =>
        {
            if (c.User == null) return NoLogin();
            var course = c.Store.Courses.Find(x => x.Id == c.Str("Cid"));
            if (course == null) return NoData();
            return Reply("Success", course.Steps
                .Select(st => (st, Song: c.Store.SongById(st.SongId))).Where(x => x.Song != null)
                .Select(x => new
                {
                    F_Id = x.st.Id, F_SongId = x.Song.Id, F_FullName = x.st.FullName,
                    F_Price = x.Song.Price.ToString("0.00", CultureInfo.InvariantCulture),
                    F_Useed_Count = x.Song.UseCount.ToString(CultureInfo.InvariantCulture),
                    F_Midi_Path = ChartUrl(c, x.Song), F_Audio_Accompany = AccompanyUrl(c, x.Song),
                    F_Audio_Example = ExampleUrl(c, x.Song), F_Audition = string.Empty,
                    F_SortCode = x.st.SortCode, F_Description = $"{c.BaseUrl}/files/lessons/{x.st.Id}.mp4"
                }));
        });

        // ----- files -----
        app.MapGet("/files/songs/{name}", (string name) =>
        {
            Song song;
            int variant;
            lock (store)
            {
                song = store.SongById(StripSuffix(name, "-accompany.wav") ?? StripSuffix(name, ".wav") ?? StripSuffix(name, ".mid"));
                variant = store.Songs.IndexOf(song);
            }
            if (song == null || (name.EndsWith("-accompany.wav") && !song.Accompaniment))
                return Results.NotFound();
            if (name.EndsWith(".wav"))
                return Results.Bytes(Media.Wav(), "audio/wav");
            string key = Environment.GetEnvironmentVariable("DRUMLEARN_CHART_KEY");
            if (string.IsNullOrEmpty(key) || Encoding.Default.GetByteCount(key) != 8)
                return Results.Text("DRUMLEARN_CHART_KEY must be set to an 8-byte key to serve charts", statusCode: 503);
            return Results.Bytes(Media.Encrypt(Media.Midi(variant), key), "audio/midi");
        });

        app.MapGet("/files/lessons/{name}", (string name) =>
        {
            string id = StripSuffix(name, ".mp4");
            bool known;
            lock (store)
                known = store.Courses.Any(x => x.Steps.Any(st => st.Id == id));
            return known ? Results.Bytes(Media.Video(), "video/mp4") : Results.NotFound();
        });

        return app;
    }

    static IResult NoLogin(int code = 200) => Reply("NoLogin", "NoLogin", code);

    static IResult NoData(int code = 200) => Reply("NoData", "NoData", code);

    static string StripSuffix(string name, string suffix) => name.EndsWith(suffix) ? name[..^suffix.Length] : null;

    static string ChartUrl(Call c, Song song) => $"{c.BaseUrl}/files/songs/{song.Id}.mid";

    static string ExampleUrl(Call c, Song song) => $"{c.BaseUrl}/files/songs/{song.Id}.wav";

    static string AccompanyUrl(Call c, Song song) =>
        song.Accompaniment ? $"{c.BaseUrl}/files/songs/{song.Id}-accompany.wav" : string.Empty;

    /// <summary>A paged song list (Songjason: every value a string) with the total as Recordcount.</summary>
    static IResult SongPage(Call c, List<Song> songs)
    {
        var user = c.User;
        int size = c.Int("PageSize") > 0 ? c.Int("PageSize") : 10;
        int index = Math.Max(1, c.Int("pageIndex"));
        var page = songs.Skip((index - 1) * size).Take(size).ToList();
        if (page.Count == 0)
            return Reply("NoData", "NoData", recordcount: songs.Count);
        return Reply("Success", page.Select(x => new
        {
            F_Id = x.Id, F_Name = x.Name,
            F_Price = x.Price.ToString("0.00", CultureInfo.InvariantCulture),
            F_Useed_Count = x.UseCount.ToString(CultureInfo.InvariantCulture),
            F_Difficulty_Level = x.Difficulty.ToString(CultureInfo.InvariantCulture),
            F_Midi_Path = ChartUrl(c, x), F_Audio_Accompany = AccompanyUrl(c, x), F_Audio_Example = ExampleUrl(c, x),
            F_purchased = c.Store.Purchased(user, x),
            F_Author_Compuser = x.Composer ?? string.Empty, F_Author_Lyric = x.Lyricist ?? string.Empty,
            F_CategoryId = x.CategoryId
        }), recordcount: songs.Count);
    }

    /// <summary>Every user with score, songs played and hours online; Type "2" sorts by songs, "3" by time, else by score.</summary>
    static IResult UserRanking(Call c, string type)
    {
        var rows = c.Store.Users.Select(u =>
        {
            int played = c.Store.StudyRecords.Count(r => r.UserId == u.Id);
            return new
            {
                realname = u.UserName, songcount = played,
                totleonlinetime = Math.Round(u.OnlineHours + played * Media.AudioSeconds / 3600.0, 2), score = u.Score
            };
        });
        rows = type switch
        {
            "2" => rows.OrderByDescending(r => r.songcount),
            "3" => rows.OrderByDescending(r => r.totleonlinetime),
            _ => rows.OrderByDescending(r => r.score)
        };
        return Reply("Success", rows);
    }

    static object PkJson(Store s, Challenge ch) => new
    {
        F_Id = ch.Id,
        F_CreatorUserId = s.UserById(ch.CreatorId)?.UserName ?? string.Empty,
        Name = s.UserById(ch.CreatorId)?.UserName ?? string.Empty,
        F_SongID = ch.SongId,
        F_Challenged = ch.ChallengedId,
        ChallengeName = s.UserById(ch.ChallengedId)?.UserName ?? string.Empty,
        F_Score = ch.Score,
        F_ChallengedScore = ch.ChallengedScore,
        F_OK = ch.OK,
        F_CreatorTime = ch.Created
    };

    static object Invitation(Store s, User user)
    {
        var inviter = s.UserById(user.InviterId);
        return new
        {
            Code = user.InvitationCode,
            InvitationCount = s.Users.Count(u => u.InviterId == user.Id).ToString(CultureInfo.InvariantCulture),
            InvitationId = inviter?.Id ?? string.Empty,
            InvitationName = inviter?.UserName ?? string.Empty
        };
    }

    static string Md5(string text) => Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(text)));

    static string NewInvitationCode(Store s)
    {
        string code;
        do code = Guid.NewGuid().ToString("N")[..6].ToUpperInvariant();
        while (s.Users.Any(u => u.InvitationCode == code));
        return code;
    }
}
