/*
 * Notification group row. Only IsSelectedImage raises PropertyChanged through SetProperty, so a
 * runtime change to it updates the bound image. Changes to IsSelectedByUser or any other field do
 * not notify the view.
 */
using System;

namespace TorriTra.Models.NotificationSettings
{
    public class NotificationGroupModel : BaseModel
    {
        string _isSelectedImage;
        public int Id { get; set; }
        public string Name { get; set; }
        public object Description { get; set; }
        public bool IsSelectedByUser { get; set; }
        public string IsSelectedImage
        {
            get
            {
                return _isSelectedImage;
            }
            set
            {
                SetProperty(ref _isSelectedImage, value);
            }
        }
        public DateTime CreatedOn { get; set; }

      }
}
