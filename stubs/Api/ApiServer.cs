// Stand-in for the institution's HTTP API used by the TorriTra app (local development and tests only).
// One app serves every route the app's services call, whatever host they name. Each reply is the
// envelope { url, code, message, result }; the catalogue comes from data.json beside the assembly and
// per-device state lives in ApiState, in memory for the run.
//
// In-process use:  var app = ApiServer.Build("http://127.0.0.1:0"); await app.StartAsync();
//                  var baseUrl = app.Urls.First();   // the real bound address, e.g. http://127.0.0.1:41234
//                  var state = app.Services.GetRequiredService<ApiState>();
using System.Globalization;
using System.Net;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Text.Unicode;

namespace Api;

public static class ApiServer
{
    static readonly string[] DayNames = { "Pazar", "Pazartesi", "Salı", "Çarşamba", "Perşembe", "Cuma", "Cumartesi" };
    static readonly string[] MonthNames = { "Ocak", "Şubat", "Mart", "Nisan", "Mayıs", "Haziran", "Temmuz", "Ağustos", "Eylül", "Ekim", "Kasım", "Aralık" };

    internal record RegisterRequest(string DeviceCode, bool ReRegister, string Token, string Os, string AppVersion);
    internal record MessagesRequest(string DeviceCode, string SearchName, List<int> NotificationCategoryIds, bool? FavoritesOnly, int PageIndex, int PageSize);
    internal record FavoriteRequest(string DeviceCode, int MessageId, bool? Status);
    internal record ReadRequest(string DeviceCode, int MessageId);
    internal record SectorRequest(string DeviceCode, int SectorId, bool Status);
    internal record AllRequest(string DeviceCode, bool Status);

    public static WebApplication Build(string url)
    {
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
        builder.WebHost.UseUrls(url);
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        builder.Services.ConfigureHttpJsonOptions(o => o.SerializerOptions.Encoder = JavaScriptEncoder.Create(UnicodeRanges.All));
        var data = JsonSerializer.Deserialize<Catalog>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json")), JsonSerializerOptions.Web);
        builder.Services.AddSingleton(new ApiState(data));
        var app = builder.Build();
        var st = app.Services.GetRequiredService<ApiState>();

        // ---- Common ----
        app.MapGet("/api/Common/GetPublicKey", (HttpContext c) => Reply(c, st.PublicKey));

        app.MapGet("/api/Common/GetCurrencies", (HttpContext c) =>
        {
            var info = new Dictionary<string, object>();
            foreach (var (name, r) in data.Currencies)
            {
                info["CurrencyCode" + name] = r.Code;
                info["PurchaseRate" + name] = r.Purchase;
                info["SalesRate" + name] = r.Sales;
                info["SalesRate" + name + "Direction"] = Num(r.Sales) > Num(r.PreviousSales);
            }
            return Reply(c, new { Success = true, Errors = Array.Empty<string>(), CurrencyInfoGeneral = info });
        });

        app.MapGet("/api/Common/GetSytefenMenu", (HttpContext c) =>
            Reply(c, data.Menu.OrderBy(m => m.DisplayOrder).Select(m => new { m.DisplayOrder, m.Title, Body = (object)null, m.Url, m.IconUrl }).ToList()));

        // ---- Customer ----
        app.MapPost("/api/Customer/RegisterUser", (RegisterRequest r, HttpContext c) =>
        {
            if (string.IsNullOrEmpty(ApiState.KeyOf(r.DeviceCode)))
                return Reply(c, new { Success = false, Errors = new[] { "Cihaz kodu boş olamaz." } });
            lock (st.Sync)
            {
                var d = st.Device(r.DeviceCode);
                d.Registered = true;
                d.Os = r.Os; d.Token = r.Token; d.AppVersion = r.AppVersion;
            }
            return Reply(c, new { Success = true, Errors = Array.Empty<string>() });
        });

        app.MapPost("/api/Customer/GetSectors", async (HttpContext c) =>
        {
            string search = (await Form(c.Request))["SearchName"];
            var list = data.Sectors.Where(s => string.IsNullOrWhiteSpace(search) || Has(s.SectorCode, search) || Has(s.Description, search)).ToList();
            return Reply(c, list);
        });

        app.MapPost("/api/Customer/GetUserSectors", async (HttpContext c) =>
        {
            var f = await Form(c.Request);
            lock (st.Sync)
            {
                var mine = st.Device(f["DeviceCode"]).Sectors;
                return Reply(c, data.Sectors.Where(s => mine.Contains(s.Id)).ToList());
            }
        });

        app.MapPost("/api/Customer/SetUserSector", (SectorRequest r, HttpContext c) =>
        {
            if (!data.Sectors.Any(s => s.Id == r.SectorId))
                return Reply(c, new { Success = false, Errors = new[] { $"Sektör bulunamadı: {r.SectorId}" } });
            lock (st.Sync)
            {
                var mine = st.Device(r.DeviceCode).Sectors;
                if (r.Status) mine.Add(r.SectorId); else mine.Remove(r.SectorId);
            }
            return Reply(c, new { Success = true, Errors = Array.Empty<string>() });
        });

        app.MapPost("/api/Customer/UpdateProfileInfo", (CustomerInfo r, HttpContext c) =>
        {
            var errors = new List<string>();
            if (!string.IsNullOrEmpty(r.Email) && !IsEmail(r.Email))
                errors.Add("Geçerli bir e-posta adresi giriniz.");
            string frequencyName = r.PushNotificationFrequencyId is int id ? st.FrequencyName(id) : null;
            if (r.PushNotificationFrequencyId != null && frequencyName == null)
                errors.Add("Geçersiz bildirim sıklığı.");
            lock (st.Sync)
            {
                var p = st.Device(r.DeviceCode).Profile;
                if (errors.Count == 0)
                {
                    p.Email = r.Email ?? p.Email;
                    p.FirstName = r.FirstName ?? p.FirstName;
                    p.LastName = r.LastName ?? p.LastName;
                    p.Phone = r.Phone ?? p.Phone;
                    p.CompanyName = r.CompanyName ?? p.CompanyName;
                    if (frequencyName != null)
                    {
                        p.PushNotificationFrequencyId = r.PushNotificationFrequencyId;
                        p.PushNotificationFrequencyName = frequencyName;
                    }
                }
                return Reply(c, new { Success = errors.Count == 0, Errors = errors, CustomerInfo = p.Copy() });
            }
        });

        app.MapPost("/api/Customer/GetProfileInfo", async (HttpContext c) =>
        {
            var f = await Form(c.Request);
            lock (st.Sync)
                return Reply(c, new { Success = true, Errors = Array.Empty<string>(), CustomerInfo = st.Device(f["DeviceCode"]).Profile.Copy() });
        });

        // ---- Messages ----
        app.MapPost("/api/Message/GetMessages", (MessagesRequest r, HttpContext c) =>
        {
            int size = r.PageSize > 0 ? r.PageSize : 25, page = Math.Max(0, r.PageIndex);
            lock (st.Sync)
            {
                var d = st.Device(r.DeviceCode);
                var list = data.Messages
                    .Where(m => r.NotificationCategoryIds == null || r.NotificationCategoryIds.Count == 0 || m.Categories.Any(r.NotificationCategoryIds.Contains))
                    .Where(m => string.IsNullOrWhiteSpace(r.SearchName) || Has(m.Title, r.SearchName.Trim()) || Has(PlainText(m.Description), r.SearchName.Trim()))
                    .Where(m => r.FavoritesOnly != true || d.Favorites.Contains(m.Id))
                    .OrderByDescending(m => m.Date).ThenByDescending(m => m.Id)
                    .Skip(page * size).Take(size)
                    .Select(m => new
                    {
                        m.Id,
                        m.Title,
                        Day = m.Date.Day.ToString(CultureInfo.InvariantCulture),
                        DayName = DayNames[(int)m.Date.DayOfWeek],
                        MonthName = MonthNames[m.Date.Month - 1],
                        m.Description,
                        DescriptionToPlainText = PlainText(m.Description),
                        IsFavorite = d.Favorites.Contains(m.Id),
                        IsRead = d.ReadMessages.Contains(m.Id),
                        Url = m.Document ?? $"https://mobile.exportunion.example/Message/Detail/{m.Id}",
                        MessageGroups = Names(data.Groups, m.Groups),
                        MessageCategories = Names(data.Categories, m.Categories),
                        CreatedOn = m.Date.ToString("dd.MM.yyyy HH:mm", CultureInfo.InvariantCulture),
                        EventMessage = false,
                    })
                    .ToList();
                return Reply(c, list);
            }
        });

        app.MapPost("/api/Message/SetFavoriteMessage", (FavoriteRequest r, HttpContext c) =>
        {
            if (!data.Messages.Any(m => m.Id == r.MessageId))
                return Reply(c, new { Success = false, Errors = new[] { $"Mesaj bulunamadı: {r.MessageId}" } });
            lock (st.Sync)
            {
                var fav = st.Device(r.DeviceCode).Favorites;
                if (r.Status == true) fav.Add(r.MessageId); else fav.Remove(r.MessageId);
            }
            return Reply(c, new { Success = true, Errors = Array.Empty<string>() });
        });

        app.MapPost("/api/Message/MessageReadNotification", (ReadRequest r, HttpContext c) =>
        {
            if (!data.Messages.Any(m => m.Id == r.MessageId))
                return Reply(c, new { Success = false }, "");
            lock (st.Sync) st.Device(r.DeviceCode).ReadMessages.Add(r.MessageId);
            return Reply(c, new { Success = true }, $"{r.MessageId} numaralı mesaj okundu olarak işaretlendi.");
        });

        // ---- Notification settings ----
        void MapList(string path, List<Choice> items, Func<DeviceState, HashSet<int>> selected) =>
            app.MapPost(path, async (HttpContext c) =>
            {
                var f = await Form(c.Request);
                lock (st.Sync)
                {
                    var sel = selected(st.Device(f["DeviceCode"]));
                    return Reply(c, items.Select(x => new { x.Id, x.Name, x.Description, IsSelectedByUser = sel.Contains(x.Id), x.CreatedOn }).ToList());
                }
            });

        void MapOne(string path, string idField, List<Choice> items, Func<DeviceState, HashSet<int>> selected) =>
            app.MapPost(path, async (HttpContext c) =>
            {
                var f = await Form(c.Request);
                bool known = int.TryParse(f[idField], out var id) && items.Any(x => x.Id == id);
                bool parsed = bool.TryParse(((string)f["Status"])?.Trim(), out var on);
                if (!known || !parsed) return Reply(c, new { Success = false });
                lock (st.Sync)
                {
                    var sel = selected(st.Device(f["DeviceCode"]));
                    if (on) sel.Add(id); else sel.Remove(id);
                }
                return Reply(c, new { Success = true });
            });

        void MapAll(string path, List<Choice> items, Func<DeviceState, HashSet<int>> selected) =>
            app.MapPost(path, (AllRequest r, HttpContext c) =>
            {
                lock (st.Sync)
                {
                    var sel = selected(st.Device(r.DeviceCode));
                    sel.Clear();
                    if (r.Status) sel.UnionWith(items.Select(x => x.Id));
                }
                return Reply(c, new { Success = true });
            });

        MapList("/api/Notification/GetAllNotificationGroups", data.Groups, d => d.Groups);
        MapList("/api/Notification/GetAllNotificationCategories", data.Categories, d => d.Categories);
        MapOne("/api/Notification/UpdateNotificationGroup", "NotificationGroupId", data.Groups, d => d.Groups);
        MapOne("/api/Notification/UpdateNotificationCategory", "NotificationCategoryId", data.Categories, d => d.Categories);
        MapAll("/api/Notification/UpdateAllNotificationGroups", data.Groups, d => d.Groups);
        MapAll("/api/Notification/UpdateAllNotificationCategories", data.Categories, d => d.Categories);

        return app;
    }

    static IResult Reply(HttpContext c, object result, string message = "") =>
        Results.Json(new { Url = c.Request.Path.Value, Code = 200, Message = message, Result = result });

    static async Task<IFormCollection> Form(HttpRequest r) => r.HasFormContentType ? await r.ReadFormAsync() : FormCollection.Empty;

    static bool Has(string text, string part) => text != null && text.Contains(part, StringComparison.OrdinalIgnoreCase);

    static decimal Num(string s) => decimal.Parse(s, NumberStyles.Number, CultureInfo.InvariantCulture);

    static string Names(List<Choice> items, List<int> ids) =>
        string.Join(", ", (ids ?? new()).Select(id => items.FirstOrDefault(x => x.Id == id)?.Name).Where(n => n != null));

    static bool IsEmail(string e)
    {
        var parts = e.Trim().Split('@');
        return parts.Length == 2 && parts[0].Length > 0 && !e.Trim().Contains(' ')
            && parts[1].IndexOf('.') > 0 && !parts[1].EndsWith('.');
    }

    static string PlainText(string html)
    {
        if (string.IsNullOrEmpty(html)) return html;
        var s = Regex.Replace(html, @"<\s*(br|/p|/li|/div|/h\d)[^>]*>", " ", RegexOptions.IgnoreCase);
        s = WebUtility.HtmlDecode(Regex.Replace(s, "<[^>]*>", ""));
        return Regex.Replace(s, @"\s+", " ").Trim();
    }
}
