/*
 * Buffers log lines in memory and writes them to a dated text file on storage. Log only appends a
 * timestamped line to a shared StringBuilder under a lock. The LogAsync overloads append an
 * exception line and then call FlushLoggerAsync. Flushing resolves the file path through
 * CreateDirsAsync, then takes and clears the buffer under the same lock, and writes only when
 * storage permission is granted. Lines are written only in DEBUG builds, and every public method
 * swallows its own exceptions.
 */
using LANRAREL.interfaces;
using Plugin.Permissions.Abstractions;
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using static System.IO.Path;

namespace LANRAREL.classes
{
    public static class Logger
    {
        public const string LogFileNamePrefix = "logFile";
        private const string FileExtension = ".txt";
        public const string LogFolder = "logs";
        /// <summary>
        /// Set by CreateDirsAsync only when storage permission is granted; it stays null until
        /// then.
        /// </summary>
        static string logFilePath;
        static IFileAccessor fileAccessor;
        static StringBuilder sb;
        static object locker;
        /// <summary>
        /// Turned on by CheckIsDebug from the static constructor. The Conditional attribute removes
        /// that call from non-DEBUG builds, so the flag stays false there.
        /// </summary>
        static bool isDebug = false;

        static Logger()
        {
            fileAccessor = Xamarin.Forms.DependencyService.Get<IFileAccessor>();
            sb = new StringBuilder();
            locker = new object();
            CheckIsDebug();
        }

        [System.Diagnostics.Conditional("DEBUG")]
        static void CheckIsDebug()
        {
            isDebug = true;
        }

        public static async Task CreateDirsAsync()
        {
            IStorageAccessor storageAccessor = Xamarin.Forms.DependencyService.Get<IStorageAccessor>();
            var fileName = $"{LogFileNamePrefix}{FileExtension}";
            if (await helpers.utils.PermissionHelper.HasPermissionAsync(Permission.Storage))
            {
              // The folder is the log folder plus today's date in yyyyddMM order, so a flush after
              // the day changes points to a new folder.
              logFilePath = await storageAccessor.GetFilePathAsync(fileName, Path.Combine(LogFolder, DateTime.Now.ToString("yyyyddMM")));
            }
        }

        public static async Task LogAsync(Exception ex)
        {
            try
            {
                lock (locker)
                {
                    var lineStart = GetLineStart(LogLevel.Error);
                    var lineException = ExceptionToString(ex);
                    var theLine = $"{lineStart} - {lineException}";
                    sb.AppendLine(theLine);
                }

                // Flushing runs after the lock is released because C# does not allow await inside
                // a lock block.
                await FlushLoggerAsync();
            }
            catch (Exception)
            {
            }
        }

        public static async Task LogAsync(LogLevel logLevel, Exception ex)
        {
            try
            {
                lock (locker)
                {
                    var lineStart = GetLineStart(logLevel);
                    var lineException = ExceptionToString(ex);
                    var theLine = $"{lineStart} - {lineException}";
                    sb.AppendLine(theLine);
                }

                await FlushLoggerAsync();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Only buffers the line; it reaches the file on the next flush.
        /// </summary>
        public static void Log(LogLevel logLevel, string message)
        {
            try
            {
                lock (locker)
                {
                    var lineStart = GetLineStart(logLevel);
                    var theLine = $"{lineStart} - {message}";
                    sb.AppendLine(theLine);
                }
            }
            catch (Exception)
            {
            }
        }

        public static async Task FlushLoggerAsync()
        {
            try
            {
                if (!isDebug)
                {
                    return;
                }

                await CreateDirsAsync();
                bool hasPermissions = await helpers.utils.PermissionHelper.HasPermissionAsync(Permission.Storage);
                string lines;

                // Taking and clearing the buffer under the lock keeps lines that other threads
                // append meanwhile from being lost or written twice.
                lock (locker)
                {
                    lines = sb.ToString();
                    sb.Clear();
                }

                // Without permission, the lines taken above are not written and are no longer in
                // the buffer.
                if (hasPermissions)
                {
                    await fileAccessor.EnsureFileExistsAsync(logFilePath);
                    await fileAccessor.WriteToFileAsync(logFilePath, lines);
                }

            }
            catch (Exception)
            {
            }
        }

        static string GetLineStart(LogLevel logLevel)
        {
            // In this stamp the day comes before the month, and the milliseconds follow the
            // seconds after a colon.
            string currentDateTime = DateTime.Now.ToString("yyyy-dd-MM HH:mm:ss:fff");
            return $"{currentDateTime} {logLevel.ToString()}";
        }

        private static string ExceptionToString(Exception ex)
        {
            return $"Message: {ex.Message}\nStackTrace: {ex.StackTrace}";
        }
    }

    public enum LogLevel
    {
        Debug, Information, Warning, Error
    }
}
