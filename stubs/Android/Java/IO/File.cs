// Stands in for Java.IO.File of Mono.Android (a folder or file path, as Context.FilesDir gives it).
namespace Java.IO
{
    /// <summary>
    /// A path on the phone's storage.
    /// </summary>
    public class File : Lang.Object
    {
        public File(string path)
        {
            this.AbsolutePath = System.IO.Path.GetFullPath(path);
        }

        public string AbsolutePath { get; }
    }
}
