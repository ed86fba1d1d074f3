// Stand-in for DevExpress (DevExpress.Utils), written from this project's callers; not DevExpress code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;

namespace DevExpress.Utils
{
    /// <summary>A component holding images by index and by key.</summary>
    public class ImageCollection : Component, ISupportInitialize
    {
        private ImageCollectionStreamer imageStream;

        public ImageCollection()
        {
            Images = new Images();
        }

        public ImageCollection(IContainer container)
            : this()
        {
            if (container != null)
            {
                container.Add(this);
            }
        }

        /// <summary>Serialized image list (from resources). Null leaves the collection empty.</summary>
        public ImageCollectionStreamer ImageStream
        {
            set
            {
                imageStream = value;
                Images.Clear();
                if (value != null)
                {
                    foreach (Image image in value.Images)
                    {
                        Images.Add(image);
                    }
                }
            }
        }

        public Images Images { get; private set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    /// <summary>The images of an ImageCollection, by index and by key.</summary>
    public class Images : IEnumerable
    {
        private readonly List<Image> images = new List<Image>();
        private readonly List<string> keys = new List<string>();

        public Image this[int index]
        {
            get { return index >= 0 && index < images.Count ? images[index] : null; }
        }

        public int Add(Image image)
        {
            return Add(image, null);
        }

        public int Add(Image image, string key)
        {
            images.Add(image);
            int index = images.Count - 1;
            if (key != null)
            {
                SetKeyName(index, key);
            }
            return index;
        }

        /// <summary>Names the image at index; a name for an image not (yet) loaded is kept.</summary>
        public void SetKeyName(int index, string name)
        {
            if (index < 0)
            {
                throw new ArgumentOutOfRangeException("index");
            }
            while (keys.Count <= index)
            {
                keys.Add(null);
            }
            keys[index] = name;
        }

        public void Clear()
        {
            images.Clear();
        }

        public IEnumerator GetEnumerator()
        {
            return images.GetEnumerator();
        }
    }

    /// <summary>Serialized form of an ImageCollection's images (as stored in .resx files).</summary>
    [Serializable]
    [TypeConverter(typeof(ImageCollectionStreamerConverter))]
    public class ImageCollectionStreamer
    {
        private readonly List<Image> images = new List<Image>();

        public ImageCollectionStreamer()
        {
        }

        public ImageCollectionStreamer(IEnumerable<Image> images)
        {
            if (images != null)
            {
                this.images.AddRange(images);
            }
        }

        public IList<Image> Images
        {
            get { return images; }
        }
    }

    /// <summary>
    /// Reads an image stream of a .resx file, written there as the number of its images: the project
    /// ships no image files, so each image is a blank 16 x 16 placeholder.
    /// </summary>
    public class ImageCollectionStreamerConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string text = value as string;
            if (text == null)
            {
                return base.ConvertFrom(context, culture, value);
            }
            List<Image> images = new List<Image>();
            for (int i = int.Parse(text, CultureInfo.InvariantCulture); i > 0; i--)
            {
                images.Add(new Bitmap(16, 16));
            }
            return new ImageCollectionStreamer(images);
        }
    }
}
