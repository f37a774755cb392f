// Stand-in for Acr.UserDialogs: alerts and toasts are printed to the console, and the alert's OK is taken at once.
using System;
using System.Threading.Tasks;

namespace Acr.UserDialogs
{
    public class AlertConfig
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public string OkText { get; set; }
    }

    public class ToastConfig
    {
        public string Message { get; set; }

        public ToastConfig(string message)
        {
            Message = message;
        }
    }

    public class UserDialogs
    {
        public static UserDialogs Instance { get; } = new UserDialogs();

        public Task AlertAsync(AlertConfig config)
        {
            Console.WriteLine($"alert: {config.Title}: {config.Message} [{config.OkText}]");
            return Task.CompletedTask;
        }

        public void Toast(ToastConfig config)
        {
            Console.WriteLine($"toast: {config.Message}");
        }
    }
}
