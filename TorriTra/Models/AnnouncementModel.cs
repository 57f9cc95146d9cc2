/*
 * Bindable announcement item built from the GetMessages response, with its date parts kept as
 * display strings.
 */
using Xamarin.Forms;

namespace TorriTra.Models
{
    public class AnnouncementModel : BaseModel
    {
        public int Id { get; set; }
        public string Title { get; set; }

        public string Day { get; set; }
        public string DayName { get; set; }
        public string MonthName { get; set; }
        public string Description { get; set; }


        public string DescriptionToPlainText { get; set; }

        /// <summary>
        /// Defaults to the SYTEFENMainColor app resource converted to a string. The resource is
        /// read at construction, including when Json.NET builds each item, so an instance can only
        /// be created once Application.Current exists and holds that key.
        /// </summary>
        public string Color { get; set; } = Application.Current.Resources["SYTEFENMainColor"].ToString();
        public bool IsFavorite { get; set; }
        public bool IsRead { get; set; }
        public string Url { get; set; }
        public string MessageGroups { get; set; }
        public string MessageCategories { get; set; }
        public string FirstSentDate { get; set; }
        public string LastSentDate { get; set; }
        public string CreatedOn { get; set; }
        public string PictureUrl { get; set; }
        public bool EventMessage { get; set; }
        public object SytefenAttachments { get; set; }
    }
}
