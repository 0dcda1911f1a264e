/*
 * Saves each non-empty posted file under a time-stamped name, putting images in /upload/image/ and
 * everything else in /upload/file/, and makes scaled JPEG copies of saved images.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Web;

namespace WebCode
{
    public class UploadFile
    {
        /// 保存上传的文件：图片到 /upload/image/，其它到 /upload/file/，返回文件名
        public List<string> StartUploadFile()
        {
            List<string> list = new List<string>();
            HttpFileCollection files = HttpContext.Current.Request.Files;
            for (int i = 0; i < files.Count; i++)
            {
                if (files[i].ContentLength == 0)
                {
                    continue;
                }
                string s_ext = Path.GetExtension(files[i].FileName).ToLower();
                // The empty-extension test is needed because "" is contained in every string.
                string s_dir = ".jpg.jpeg.gif.png.bmp".Contains(s_ext) && s_ext != "" ? "/upload/image/" : "/upload/file/";
                // The millisecond timestamp plus the file's index keeps the names of one request's
                // files apart.
                string s_name = DateTime.Now.ToString("yyyyMMddHHmmssfff") + i + s_ext;
                Directory.CreateDirectory(function.MapPath(s_dir));
                files[i].SaveAs(function.MapPath(s_dir + s_name));
                list.Add(s_name);
            }
            return list;
        }

        /// 生成宽 i_width 的小图 small_文件名.jpg
        public string GetSmallImage(string s_name, int i_width)
        {
            string s_small = "small_" + Path.GetFileNameWithoutExtension(s_name) + ".jpg";
            using (Image img = Image.FromFile(function.MapPath("/upload/image/" + s_name)))
            {
                // A width of zero or below, or wider than the original, keeps the original width,
                // so images are never enlarged. Height keeps the ratio, e.g. 800x600 at width 200
                // gives 200x150, and is at least 1 pixel.
                if (i_width <= 0 || i_width > img.Width)
                {
                    i_width = img.Width;
                }
                using (Bitmap bmp = new Bitmap(img, i_width, Math.Max(1, img.Height * i_width / img.Width)))
                {
                    bmp.Save(function.MapPath("/upload/image/" + s_small), ImageFormat.Jpeg);
                }
            }
            return s_small;
        }
    }
}
