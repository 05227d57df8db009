/*
 * Adds a left-column scripture key and a flag taken from the only constructor.
 */
namespace QUAVIVIA.Core.Models
{
    public class NoticeCellViewModel : BaseControlViewModel
    {
        public string LeftColumnScriptureKey { get; set; }

        public bool IsActsPageTwo { get; set; }

        public NoticeCellViewModel(bool isActsPageTwo)
        {
            this.IsActsPageTwo = isActsPageTwo;
        }
    }
}
