/*
 * Opens the system share sheet for text, or for a file built from a string. Both public methods
 * return before the sheet is shown or closed, because the async work is not awaited.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace QualaRex.Helpers
{
    public class Share
    {
        public void ShareText(string Title, string Text)
        {
            ShareTextInternal(Title, Text);
        }

        public void ShareFile(string Title, string FileName, string FileContent)
        {
            // The file is placed in the app cache under the caller's name; an existing file with
            // that name is deleted and replaced before sharing.
            FileInfo fileInfo = new FileInfo(Path.Combine(FileSystem.CacheDirectory, FileName));
            if (fileInfo.Exists)
                fileInfo.Delete();

            File.WriteAllText(fileInfo.FullName, FileContent);
            ShareFileInternal(Title, fileInfo.FullName);
        }

        private async Task ShareTextInternal(string Title, string Text)
        {
            await Xamarin.Essentials.Share.RequestAsync(new ShareTextRequest
            {
                Text = Text,
                Title = Title
            });
        }

        private async Task ShareFileInternal(string Title, string Url)
        {
            await Xamarin.Essentials.Share.RequestAsync(new ShareFileRequest
            {
                Title = Title,
                File = new Xamarin.Essentials.ShareFile(Url)
            });
        }
    }
}
