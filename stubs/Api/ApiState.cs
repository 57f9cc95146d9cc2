// Stand-in for the institution's HTTP API used by the TorriTra app: the catalogue read from data.json
// and the per-device state kept in memory for the run. Not the real service.
using System.Security.Cryptography;

namespace Api;

// ---- The catalogue, as data.json holds it ----
public class Catalog
{
    public Dictionary<string, CurrencyRate> Currencies { get; set; }
    public List<Frequency> Frequencies { get; set; }
    public int DefaultFrequencyId { get; set; }
    public List<Choice> Categories { get; set; }
    public List<Choice> Groups { get; set; }
    public List<Sector> Sectors { get; set; }
    public List<MenuItem> Menu { get; set; }
    public List<Message> Messages { get; set; }
}

public class CurrencyRate { public string Code { get; set; } public string Purchase { get; set; } public string Sales { get; set; } public string PreviousSales { get; set; } }
public class Frequency { public int Id { get; set; } public string Name { get; set; } }
public class Choice { public int Id { get; set; } public string Name { get; set; } public string Description { get; set; } public DateTime CreatedOn { get; set; } }
public class Sector { public int Id { get; set; } public string SectorCode { get; set; } public string Description { get; set; } public DateTime CreatedOn { get; set; } }
public class MenuItem { public int DisplayOrder { get; set; } public string Title { get; set; } public string Url { get; set; } public string IconUrl { get; set; } }

public class Message
{
    public int Id { get; set; }
    public string Title { get; set; }
    public string Description { get; set; }
    public DateTime Date { get; set; }
    public List<int> Categories { get; set; }
    public List<int> Groups { get; set; }
    /// <summary>A document link served instead of the detail page, when set.</summary>
    public string Document { get; set; }
}

// ---- What the app did, per device ----
public class CustomerInfo
{
    public string DeviceCode { get; set; }
    public string Email { get; set; }
    public string FirstName { get; set; }
    public string LastName { get; set; }
    public string Phone { get; set; }
    public string CompanyName { get; set; }
    public int? PushNotificationFrequencyId { get; set; }
    public string PushNotificationFrequencyName { get; set; }
    public bool HasCommitteeRole { get; set; }
    public CustomerInfo Copy() => (CustomerInfo)MemberwiseClone();
}

public class DeviceState
{
    /// <summary>The full DeviceCode ("id_key") last sent for this device.</summary>
    public string DeviceCode { get; set; }
    public bool Registered { get; set; }
    public string Os { get; set; }
    public string Token { get; set; }
    public string AppVersion { get; set; }
    public HashSet<int> Favorites { get; } = new();
    public HashSet<int> ReadMessages { get; } = new();
    public HashSet<int> Sectors { get; } = new();
    public HashSet<int> Categories { get; } = new();
    public HashSet<int> Groups { get; } = new();
    public CustomerInfo Profile { get; set; }
}

public class ApiState
{
    /// <summary>Every read or change of the state below happens under this lock.</summary>
    public object Sync { get; } = new();
    public string PublicKey { get; } = Convert.ToHexString(RandomNumberGenerator.GetBytes(32));
    public Catalog Data { get; }
    /// <summary>Devices by bare id (the DeviceCode up to its first underscore).</summary>
    public Dictionary<string, DeviceState> Devices { get; } = new();

    public ApiState(Catalog data) => Data = data;

    public static string KeyOf(string deviceCode)
    {
        var code = deviceCode ?? "";
        int i = code.IndexOf('_');
        return i < 0 ? code : code[..i];
    }

    /// <summary>The device with this code ("id" or "id_key"), or null if the app never used it.</summary>
    public DeviceState Find(string deviceCode)
    {
        lock (Sync) return Devices.GetValueOrDefault(KeyOf(deviceCode));
    }

    public string FrequencyName(int id) => Data.Frequencies.FirstOrDefault(f => f.Id == id)?.Name;

    /// <summary>Gets or creates the device; a new one has every category and group selected,
    /// no sectors, favourites or reads, and the default frequency. Callers hold Sync.</summary>
    internal DeviceState Device(string deviceCode)
    {
        var key = KeyOf(deviceCode);
        if (!Devices.TryGetValue(key, out var d))
        {
            d = new DeviceState
            {
                Profile = new CustomerInfo
                {
                    PushNotificationFrequencyId = Data.DefaultFrequencyId,
                    PushNotificationFrequencyName = FrequencyName(Data.DefaultFrequencyId),
                },
            };
            d.Categories.UnionWith(Data.Categories.Select(c => c.Id));
            d.Groups.UnionWith(Data.Groups.Select(g => g.Id));
            Devices[key] = d;
        }
        if (!string.IsNullOrEmpty(deviceCode)) d.DeviceCode = d.Profile.DeviceCode = deviceCode;
        return d;
    }
}
