// Stand-in for Firebase Storage (namespace Firebase.Storage): each object is a file in the folder
// beside the database file (FIREBASE_DB), shared by every run like the server's bucket.
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Firebase.Storage
{
    public sealed class FirebaseStorage
    {
        private static readonly FirebaseStorage defaultInstance = new FirebaseStorage();

        private FirebaseStorage()
        {
        }

        public static FirebaseStorage DefaultInstance { get { return defaultInstance; } }

        public StorageReference RootReference { get { return new StorageReference(string.Empty); } }
    }

    public sealed class StorageMetadata
    {
        internal StorageMetadata(Uri downloadUrl)
        {
            DownloadUrl = downloadUrl;
        }

        public Uri DownloadUrl { get; private set; }
    }

    public sealed class StorageReference
    {
        private readonly string path;

        internal StorageReference(string path)
        {
            this.path = path;
        }

        public StorageReference Child(string pathString)
        {
            var parts = path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries)
                .Concat(pathString.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries));
            return new StorageReference(string.Join("/", parts));
        }

        private string FilePath
        {
            get
            {
                if (path.Length == 0 || path.Split('/').Any(p => p == "." || p == ".."))
                {
                    throw new InvalidOperationException("Invalid storage object path: " + path);
                }
                return Path.Combine(ServerFiles.StorageFolder, path.Replace('/', Path.DirectorySeparatorChar));
            }
        }

        public Task<StorageMetadata> PutBytesAsync(byte[] bytes)
        {
            return ServerFiles.Answer(() =>
            {
                string file = FilePath;
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllBytes(file, bytes);
                // The metadata's DownloadUrl here is a local file URI, and GetDownloadUrlAsync
                // below gives the same kind, where Firebase gives an https download URL.
                return new StorageMetadata(new Uri(file));
            });
        }

        public Task<byte[]> GetBytesAsync(long maxDownloadSizeBytes)
        {
            return ServerFiles.Answer(() =>
            {
                string file = FilePath;
                if (!File.Exists(file))
                {
                    // A missing object, or one over maxDownloadSizeBytes, faults the task with
                    // FileNotFoundException or InvalidOperationException here; Firebase faults it
                    // with StorageException.
                    throw new FileNotFoundException("No stored file at " + path);
                }
                if (new FileInfo(file).Length > maxDownloadSizeBytes)
                {
                    throw new InvalidOperationException("The object exceeds the maximum download size: " + path);
                }
                return File.ReadAllBytes(file);
            });
        }

        public Task<Uri> GetDownloadUrlAsync()
        {
            return ServerFiles.Answer(() =>
            {
                string file = FilePath;
                if (!File.Exists(file))
                {
                    throw new FileNotFoundException("No stored file at " + path);
                }
                return new Uri(file);
            });
        }
    }
}
