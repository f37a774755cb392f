/*
 * Command that opens the gallery through the streaming view model's gallery handler. While the
 * call runs, it shows a busy indicator in place of the gallery button.
 */
using LANRAREL.classes;
using LANRAREL.ui.viewModels;
using System;
using Xamarin.Forms;

namespace LANRAREL.ui.commands
{
    class OpenGalleryCommand : Command
    {
        static StreamingViewModel vm;
        public OpenGalleryCommand(StreamingViewModel vm) : base(() => OpenGallery())
        {
            OpenGalleryCommand.vm = vm;
        }

        private static void OpenGallery()
        {
            try
            {
                Logger.Log(LogLevel.Information, "opening gallery ...");
                // The indicator is turned on and the button hidden before the call, and the order
                // is reversed after it returns.
                vm.Model.IsActivityIndicatorGalleryRunning = true;
                vm.Model.IsBtnOpenGalleryVisible = false;
                vm.GalleryHandler.OpenGallery();
                vm.Model.IsActivityIndicatorGalleryRunning = false;
                vm.Model.IsBtnOpenGalleryVisible = true;
            }
            catch(Exception e)
            {
                // On an exception the restoring assignments are skipped, so the indicator stays on
                // and the button stays hidden.
                Logger.LogAsync(e);
            }
        }


    }
}
