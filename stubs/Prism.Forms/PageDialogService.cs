// Stands in for Prism (Prism.Services): alerts shown through the current page's DisplayAlert.
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Prism.Services
{
    public interface IPageDialogService
    {
        Task DisplayAlertAsync(string title, string message, string cancelButton);
    }

    public class PageDialogService : IPageDialogService
    {
        public Task DisplayAlertAsync(string title, string message, string cancelButton) =>
            Application.Current.MainPage.DisplayAlert(title, message, cancelButton);
    }
}
