/*
 * An Entry holding an integer QuestionId in a plain field rather than a bindable property, so code
 * can set it but XAML bindings cannot target it.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QUAVIVIA.Core.Controls
{
    public class QUAVIVIAEntry : Entry
    {
        private int questionId;

        public int QuestionId
        {
            get => questionId;
            set
            {
                if (questionId == value)
                    return;

                questionId = value;
                OnPropertyChanged();
            }
        }
    }
}
