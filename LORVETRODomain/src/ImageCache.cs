/*
 * A two-level image cache keyed by URL: decoded bitmaps sit in a concurrent dictionary, and they
 * can also be written as JPEG files under a folder in the application base directory, named by a
 * key derived from the URL. GetOrDownloadImage drives the flow. It looks in memory, then on disk,
 * then downloads with a five-second timeout and stores the result in both places. The singleton
 * Instance and the lazily created dictionary share one static lock. Images are frozen before they
 * are handed out.
 */
using System;
using System.Collections.Concurrent;
using System.Drawing;
using System.IO;
using System.Windows.Media.Imaging;
using LORVETRO.Common.Log;
using LORVETRO.Common.Utility;
namespace LORVETRO.Domain
{
    public class ImageCache
    {
        private static ImageCache instance = null;
        private static object SyncRoot = new object();
        /// <summary>
        /// Creates the single instance on first read under SyncRoot, and the setter lets callers
        /// replace it. Inside the lock, CompareExchange assigns only while the field is still null.
        /// </summary>
        public static ImageCache Instance
        {
            get
            {
                lock (SyncRoot)
                {
                    if (instance == null)
                    {
                        System.Threading.Interlocked.CompareExchange(ref instance, new ImageCache(), null);
                    }
                }
                return instance;
            }
            set
            {
                lock (SyncRoot)
                {
                    instance = value;
                }
            }
        } 
        #region 路径信息
        /// <summary>
        /// Appended to the base directory; the trailing backslash matters because file paths are
        /// built by plain concatenation.
        /// </summary>
        public const string DefaultRootPath = "ImageStorage\\";
        public string ImageCacheRootPath;
        #endregion

        private ConcurrentDictionary<string, BitmapImage> images;

        /// <summary>
        /// The root path is resolved once here; if it comes back null, the disk methods retry the
        /// lookup on their next call.
        /// </summary>
        public ImageCache()
        {
            ImageCacheRootPath = GetRootPath();
        }
        /// <summary>
        /// Works through Instance rather than this, so the singleton's dictionary and root path are
        /// used even when the method is called on another ImageCache object. A download is stored
        /// only when it succeeds, and a failed download returns null.
        /// </summary>
        public BitmapImage GetOrDownloadImage(string imageUrl, bool isHardDiskEnable)
        {
            BitmapImage image = null;
            if (!Instance.GetImage(imageUrl, out image, isHardDiskEnable))
            {
                if (Instance.DownloadImage(imageUrl, out image))
                {
                    Instance.SaveImage(imageUrl, image, isHardDiskEnable);
                }
            }
            // Freezing makes the bitmap read-only and usable across threads, which WPF requires
            // before an image built on a worker thread is shown on the UI thread.
            if(image != null)
                image.Freeze();
            return image;
        }

        /// <summary>
        /// 获取图片
        /// </summary>
        public bool GetImage(string key, out BitmapImage image,bool isHardDiskEnable)
        {
            // Memory is looked up by the raw URL and disk by the derived key. A disk hit is also
            // placed in memory so the next lookup skips the file. Returns true only when an image
            // was found, and any exception counts as a miss.
            image = null;
            try
            {
                if (!GetImageFromMemory(key, out image))
                {
                    if (isHardDiskEnable)
                    {
                        if (GetImageFromHardDisk(GetNewKey(key), out image))
                        {
                            SaveImageToMemory(key, image);
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                FTLog.Instance.WriteLog("ImageCache GetImage  ", ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 保存图片
        /// </summary>
        public void SaveImage(string key, BitmapImage image, bool isHardDiskEnable)
        {
            // Memory is always written. The disk copy reads the image's StreamSource, so it
            // succeeds only for images built from a readable stream, such as those from
            // DownloadImage.
            SaveImageToMemory(key, image);
            if (isHardDiskEnable)
            {
                SaveImageToHardDisk(GetNewKey(key), image);
            }
        }

        /// <summary>
        /// 图片集合
        /// </summary>
        public ConcurrentDictionary<string, BitmapImage> Images
        { 
            get
            {
                // Created lazily under the same static lock that Instance and ClearImages use.
                lock (SyncRoot)
                {
                    if (images == null)
                        images = new ConcurrentDictionary<string, BitmapImage>();
                }
                return images;
            }
            set
            {
                lock (SyncRoot)
                {
                    images = value;
                }
            }
        }
        #region 内存缓存图片

        #endregion
     
        #region 硬盘缓存图片相关方法
        /// <summary>
        /// An empty URL fails at once. With OnLoad, decoding finishes inside EndInit, and the
        /// MemoryStream stays attached as StreamSource, which SaveImageToHardDisk later reads back.
        /// </summary>
        public bool DownloadImage(string url, out  BitmapImage image)
        {
            image = null;
            if (string.IsNullOrEmpty(url))
            {
                return false;
            }
            try
            {
                byte[] buffer = null;
                if (DownloadImage(url, out  buffer))
                {
                    image = new BitmapImage();
                    MemoryStream ms = new MemoryStream(buffer);
                    image.BeginInit();
                    image.StreamSource = ms;
                    image.CacheOption = BitmapCacheOption.OnLoad;
                    image.EndInit();
                    return true;
                }
            }
            catch (Exception ex)
            {
                FTLog.Instance.WriteLog("ImageCache DownloadImage 2 ", ex);
            }
            return false;
        }

        /// <summary>
        /// Any network, timeout or URL error is logged and reported as false with buffer left null;
        /// the 5000 ms timeout is handed to NewWebClient.
        /// </summary>
        public bool DownloadImage(string url, out byte[] buffer)
        {
            buffer = null;
            try
            {
                using (NewWebClient web = new NewWebClient(5000))
                {
                    buffer = web.DownloadData(url);
                }
                return true;
            }
            catch (Exception ex)
            {
                FTLog.Instance.WriteLog("ImageCache DownloadImage 1 ", ex);
            }
            return false;
        }
        #region 内存缓存处理
        /// <summary>
        /// 从内存获取图片
        /// </summary>
        public bool GetImageFromMemory(string key, out BitmapImage image)
        {
            bool result = false;
            if (!string.IsNullOrEmpty(key))
            {
                // On a miss, TryGetValue leaves image null and the method returns false.
                if (Images.TryGetValue(key, out image))
                {
                    result = true;
                }
            }
            else
            {
                image = null;
            }
            return result;
        }
        /// <summary>
        /// 保存图片到内存
        /// </summary>
        public bool SaveImageToMemory(string key, BitmapImage image)
        {
            bool result = false;
            if (!string.IsNullOrEmpty(key) && image != null)
            {
                try
                {
                    // When the key already exists, the update delegate returns the stored value,
                    // so the first image saved for a URL is kept and later ones are not stored.
                    Images.AddOrUpdate(key, image, (k, v) => v);
                    result = true;
                }
                catch (Exception ex)
                {
                    FTLog.Instance.WriteLog("ImageCache SaveImageToMemory  ", ex);
                }
            }

            return result;
        }

        /// <summary>
        /// 删除内存图片
        /// </summary>
        public void DeletImageForMemory(string key, out BitmapImage image)
        {
            image = null;
            try
            {
                // TryRemove hands back the removed image, or null when the key was absent; a null
                // key throws inside and is logged.
                Images.TryRemove(key, out image);
            }
            catch (Exception ex)
            {
                FTLog.Instance.WriteLog("ImageCache DeletImageForMemory  ", ex);
            }
        }
        #endregion
        #region 硬盘缓存处理
        /// <summary>
        /// 获取图片硬盘
        /// </summary>
        public bool GetImageFromHardDisk(string key, out BitmapImage image)
        {
            image = null;
            bool result = false;
            try
            {
                // Without a root path the read is skipped and the path is looked up again, so this
                // call misses but a later one may hit.
                if (!string.IsNullOrEmpty(ImageCacheRootPath))
                {
                    // The file path is the root, the key and ".jpeg" joined with no separator,
                    // which is why the root must end with a backslash.
                    string fullPictureName = ImageCacheRootPath + key + ".jpeg";
                    if (System.IO.File.Exists(fullPictureName))
                    {
                        using (FileStream fs = new FileStream(fullPictureName, FileMode.Open))
                        {
                            image = new BitmapImage();
                            image.BeginInit();
                            image.StreamSource = fs;
                            // OnLoad decodes the whole file during EndInit, so the using block can
                            // close the FileStream without breaking the image.
                            image.CacheOption = BitmapCacheOption.OnLoad;
                            image.EndInit();
                            result = true;
                        }
                    }
                }
                else
                {
                    ImageCacheRootPath = GetRootPath();
                }
            }
            catch (Exception ex)
            {
                FTLog.Instance.WriteLog("ImageCache GetImageFromHardDisk  ", ex);
            }
            return result;
        }
        /// <summary>
        /// 保存图片到硬盘
        /// </summary>
        public bool SaveImageToHardDisk(string key, BitmapImage image)
        {
            bool result = false;
            // Needs a readable source stream. Images loaded from disk keep a disposed FileStream,
            // which no longer reads, so they go to the logging branch and are not rewritten.
            Stream stream = image?.StreamSource;
            if (!string.IsNullOrEmpty(key) && stream != null && stream.CanRead)
            {
                try
                {
                    FTLog.Instance.WriteLog("ImageCache SaveImageToHardDisk2 ImageCacheRootPath=" + ImageCacheRootPath);

                    if (!string.IsNullOrEmpty(this.ImageCacheRootPath))
                    {
                        string fullPictureName = this.ImageCacheRootPath + key + ".jpeg";
                        try
                        {
                            // Errors while creating the folder or removing an old file are
                            // swallowed, and the save below alone decides success.
                            if (!System.IO.Directory.Exists(this.ImageCacheRootPath))
                                System.IO.Directory.CreateDirectory(this.ImageCacheRootPath);
                            if (System.IO.File.Exists(fullPictureName))
                                System.IO.File.Delete(fullPictureName);
                        }
                        catch (Exception)
                        {

                        }
                        // System.Drawing re-encodes the source bytes as JPEG, so the file
                        // extension always matches the content.
                        // The decoder above read the stream to its end, so it is read again from the start.
                        stream.Position = 0;
                        // Decoding with System.Drawing and saving as JPEG writes a new file;
                        // result becomes true only if this save does not throw.
                        using (Bitmap sr = new Bitmap(stream))
                        {
                            sr.Save(fullPictureName, System.Drawing.Imaging.ImageFormat.Jpeg);
                        }
                        result = true;
                    }
                    else
                    {
                        ImageCacheRootPath = GetRootPath();
                    }
                }
                catch (Exception ex)
                {
                    FTLog.Instance.WriteLog("ImageCache SaveImageToHardDisk2  ", ex);
                }
            }
            else
            {
                FTLog.Instance.WriteLog(string.Format("ImageCache SaveImageToHardDisk2  key={0} stream==null{1} stream.canred={2}", key, stream == null, stream?.CanRead));
            }
            return result;
        }

        /// <summary>
        /// 删除硬盘图片
        /// </summary>
        public void DeletImageForHardDisk(string key)
        {
            
        }
        #endregion
        #endregion

        #region 公共处理
        /// <summary>
        /// 获取图片新名字
        /// </summary>
        public string GetNewKey(string Key)
        {
            // Produces the disk key for a URL through MD5Deal, while memory lookups keep the raw
            // URL as their key.
            return MD5Deal.GetStringSourceMD5(Key);
        }
        /// <summary>
        /// 获取默认根目录
        /// </summary>
        public string GetRootPath()
        {
            string imageCacheRootPath = null;
            try
            {
                // Returns null when the base directory is empty or the lookup throws, and the disk
                // methods treat null as having no disk cache.
                string basePath = AppDirectory.GetBaseDir(true);
                if (!string.IsNullOrEmpty(basePath))
                {
                    imageCacheRootPath = basePath + DefaultRootPath;
                }
            }
            catch (Exception)
            {

            }
            return imageCacheRootPath;
        }

        public void ClearImages()
        {
            lock (SyncRoot)
            { 
                // Uses the field rather than the Images property, so clearing before any image was
                // cached does not create a dictionary.
                if (images != null)
                    images.Clear();
            }
        }
        #endregion
    }
}
