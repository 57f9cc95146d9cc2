/*
 * Identifies main-page navigation targets by fixed integer values from 0 to 10.
 */
namespace TorriTra.Models
{
    public enum MainPageNavEnums
    {
        Operation = 0,
        Contact = 1,
        Support = 2,
        Announcement = 3,
        Favorites = 4,
        Educations = 5,
        UserGroups = 6,
        MyProfile = 7,
        Settings = 8,
        Kolay = 9,
        Kampus = 10,
    }
}
