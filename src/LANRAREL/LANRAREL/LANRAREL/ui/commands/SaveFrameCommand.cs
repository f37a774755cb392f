/*
 * Command that saves the frame currently shown on the streaming page as a JPEG file. It first
 * checks storage permission and shows an alert if permission is missing. It then shows a save
 * indicator, reads the current canvas's image stream under a lock, copies it into a byte array and
 * hands the bytes to a background task. That task gets a file path from the storage accessor,
 * checks free space, writes the bitmap, updates the gallery and reports the outcome with a toast.
 * The command is enabled only after the view model has received at least one frame.
 */
using Acr.UserDialogs;
using LANRAREL.classes;
using LANRAREL.classes.helpers.utils;
using LANRAREL.interfaces;
using LANRAREL.ui.viewModels;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace LANRAREL.ui.commands
{
    class SaveFrameCommand : Command
    {
        private static StreamingViewModel vm;

        /// <summary>
        /// Lock object that guards the read of the current canvas's image source.
        /// </summary>
        static object locker = new object();

        public SaveFrameCommand(StreamingViewModel vm) : base(
            async () => await SaveFrameAsync(),
            () => { return vm.ReceivedAnyFrame; } )
        {
            SaveFrameCommand.vm = vm;
        }

        private static async Task SaveFrameAsync()
        {
            try
            {
                Logger.Log(LogLevel.Information, "button save frame clicked");

                if (!await PermissionHelper.CheckStoragePermissionAsync())
                {
                    await UserDialogs.Instance.AlertAsync(new AlertConfig
                    {
                        Title = Translator.GetText("alertPermissionRequired"),
                        Message = Translator.GetText("alertPermissionStorageRequiredText"),
                        OkText = Translator.GetText("ok")
                    });
                    Logger.Log(LogLevel.Warning, "permission not granted!");
                    // Without permission the method returns before any indicator or button state
                    // is changed.
                    return;
                }

                vm.Model.IsActivityIndicatorSaveRunning = true;
                vm.Model.IsBtnSaveVisible = false;
                StreamImageSource streamImageSource;

                lock (locker)
                {
                    // The cast assumes the canvas holds a StreamImageSource. Any other source type
                    // throws InvalidCastException, which the outer catch logs, and the indicator
                    // then stays on.
                    streamImageSource = (StreamImageSource)vm.Canvases[vm.CurrentFrame].ImageSource;
                }

                // The stream is fetched synchronously through Result, using a fresh token that is
                // never cancelled. It is copied in full before saving starts.
                await DoSaveFrameAsync(ExtractBytes(streamImageSource.Stream(new System.Threading.CancellationTokenSource().Token).Result));

                vm.Model.IsActivityIndicatorSaveRunning = false;
                vm.Model.IsBtnSaveVisible = true;
            }
            catch (Exception e)
            {
                await Logger.LogAsync(e);
            }
        }

        private static byte[] ExtractBytes(Stream input)
        {
            using (var memoryStream = new MemoryStream())
            {
                input.CopyTo(memoryStream);
                return memoryStream.ToArray();
            }
        }

        private static Task DoSaveFrameAsync(byte[] bytes)
        {
            return Task.Factory.StartNew(async () =>
            {
                try
                {
                    // The file name is a new GUID followed by ".jpeg", placed under the folder
                    // name "LANRAREL Images".
                    string filePath = await vm.StorageAccessor.GetFilePathAsync(String.Format("{0}.{1}", Guid.NewGuid().ToString(), ImageExtension.jpeg.ToString()), "LANRAREL Images");
                    Logger.Log(LogLevel.Information, String.Format("filePath = '{0}'", filePath));
                    // When the path is empty, nothing is saved and no message is shown.
                    if (filePath != "")
                    {
                        // The free-space check asks for twice the encoded size. For example, a
                        // 400,000-byte frame needs 800,000 bytes free.
                        int frameSize = bytes.Length * 2;
                        if (await vm.StorageAccessor.HasEnoughStorage(frameSize))
                        {
                            bool success = vm.BitmapProcessor.SaveBitmap(bytes, filePath, ImageExtension.jpeg);
                            Logger.Log(LogLevel.Information, "updating gallery ...");
                            await vm.StorageAccessor.UpdateGalleryAsync(filePath);
                            // The gallery is updated even when SaveBitmap reports failure. Only
                            // the success toast depends on the result.
                            if (success)
                            {
                                UserDialogs.Instance.Toast(new ToastConfig(Translator.GetText("imageSaved")));
                            }
                        }
                        else
                        {
                            // The required size, formatted for display, is inserted into the
                            // translated not-enough-space text.
                            String message = String.Format(Translator.GetText("notEnoughSpaceText"), ByteFormatter.Format(frameSize));
                            UserDialogs.Instance.Toast(new ToastConfig(message));
                        }
                    }
                }
                catch (Exception e)
                {
                    // Failures while saving are logged, and the user is shown a generic translated
                    // error toast.
                    await Logger.LogAsync(e);
                    UserDialogs.Instance.Toast(new ToastConfig(Translator.GetText("exceptionMessage")));
                }
            });
        }

    }

}
