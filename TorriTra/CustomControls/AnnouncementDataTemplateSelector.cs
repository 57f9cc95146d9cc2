/*
 * Picks the list cell template for an item. An AnnouncementModel whose MessageCategories equals
 * "Eğitim/Seminer" gets EducationDataTemplate, and any other AnnouncementModel gets
 * AnnoncementDataTemplate.
 */
using System;
using TorriTra.Models;
using Xamarin.Forms;

namespace TorriTra.CustomControls
{
    public class AnnouncementDataTemplateSelector : DataTemplateSelector
    {
        //Her tipteki item için template belirliyoruz.
        public DataTemplate EducationDataTemplate { get; set; }
        public DataTemplate AnnoncementDataTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            if (item is AnnouncementModel model)
            {
                // The comparison is exact and case-sensitive, and a null category falls through to
                // the announcement template.
                if (model.MessageCategories == "Eğitim/Seminer")
                {
                    return EducationDataTemplate;
                }
                else
                {
                    return AnnoncementDataTemplate;
                }
            }
            else
            {
                // Any item that is not an AnnouncementModel, null included, throws, so the bound
                // list must hold only AnnouncementModel items.
                throw new NotImplementedException();
            }
        }
    }
}
