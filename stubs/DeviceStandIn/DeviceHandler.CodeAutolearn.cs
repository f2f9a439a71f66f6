// Part of the device stand-in (see Program.cs): the code autolearn and the DPM autolearn. The codes
// are decoded (DeviceHandler.Codes.cs) in the region of interest the program sends on the extra
// image, or in the images it sends; each code of a symbology the job schema knows becomes a decoder
// tool of the recipe, its working region around the code. Until the end the program is shown the
// running job with the recipe's tools replaced by the learned ones and what they read
// (DeviceHandler.AutolearnResults.cs); the end adds them, replaces the recipe's tools with them or
// discards them, and the result runs.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using NetworkServer.Thrift;
using ZXing;
using Image = NetworkServer.Thrift.Image;

namespace DeviceStandIn
{
    public partial class DeviceHandler
    {
        /// <summary>
        /// Regions of interest are sent and kept in 1/100000 of the cropping region (here the
        /// image), by their centre.
        /// </summary>
        private const double ROI_SCALE = 100000;

        private const string TOOL =
            "<imageprocessingtool paramId='{0}'><toolbehaviour><value>1</value></toolbehaviour>"
            + "<setupparameters paramId='{1}'><setupparameter{4}decoder paramId='{5}'><workingroi paramId='{6}'>"
            + "<currentshape><value>0</value></currentshape>"
            + "<location paramId='{7}'><x><value>{10}</value></x><y><value>{11}</value></y></location>"
            + "<size paramId='{8}'><width><value>{12}</value></width><height><value>{13}</value></height></size>"
            + "</workingroi><searchingsymbology><value>{14}</value></searchingsymbology></setupparameter{4}decoder></setupparameters>"
            + "<successconditions paramId='{2}'><successconditions{4}decoder paramId='{9}'><wildcardchar><value>*</value></wildcardchar>"
            + "<placeholderchar><value>?</value></placeholderchar></successconditions{4}decoder></successconditions>"
            + "<outputformatconditions paramId='{3}'><outputformatconditions{4}decoder paramId='{15}'>{16}</outputformatconditions{4}decoder></outputformatconditions>"
            + "</imageprocessingtool>";

        private const string OUTPUT_1D = "<startstopcharacterstx><value>false</value></startstopcharacterstx><characterstx><value>false</value></characterstx>"
            + "<checkdigitstatus><value>false</value></checkdigitstatus><checkdigittransmission><value>false</value></checkdigittransmission>";

        /// <summary>
        /// A learned decoder: its decoder (DECODERS, DeviceHandler.Results.cs), symbology and the
        /// working region in the pixels of the image (Frame) the code was found in.
        /// </summary>
        private class LearnedCode
        {
            public Decoder Decoder;
            public string Symbology;
            public Rectangle Region;
            public Size Frame;

            /// <summary>
            /// What the decoder reads of the code (toolResult, DeviceHandler.Results.cs).
            /// </summary>
            public XElement Result;
        }

        private List<LearnedCode> _learned;
        private int _learnedIar;
        private int _learnedShown;
        private Queue<Image> _dpmImages;
        private int _dpmImagesCount;

        #region Code autolearn

        public StartCodeAutolearnResult StartCodeAutolearn(StartCodeAutolearnParameters parameters)
        {
            return new StartCodeAutolearnResult { ReturnType = StartCodeAutolearnWithImage(parameters, null) };
        }

        public ReturnType StopCodeAutolearn()
        {
            return ReturnType.Success;
        }

        public EndCodeAutolearnResult EndCodeAutolearn(EndCodeAutolearnParameters parameters)
        {
            lock (this)
            {
                if (_learned == null)
                {
                    return new EndCodeAutolearnResult { ReturnType = ReturnType.Failure, XmlJob = new byte[0] };
                }
                byte[] job = endLearning(_learned.Take(_learnedShown), (int)parameters.EndMode);
                return new EndCodeAutolearnResult { ReturnType = ReturnType.Success, XmlJob = zip(job, "job.xml") };
            }
        }

        #endregion

        #region DPM autolearn

        /// <summary>
        /// Each progress step decodes one of the images sent; the codes found in them, one decoder
        /// per symbology over all the places it was found, are what is learned.
        /// </summary>
        public StartDPMAutolearnResult StartDPMAutolearn(StartDPMAutolearnParameters parameters)
        {
            lock (this)
            {
                _dpmImages = new Queue<Image>(parameters.Images ?? new List<Image>());
                _dpmImagesCount = _dpmImages.Count;
                _learned = new List<LearnedCode>();
                _learnedIar = parameters.IarId;
                return new StartDPMAutolearnResult { Result = _dpmImagesCount > 0 && load(_currentJob) != null };
            }
        }

        public DPMAutolearnProgress GetDPMAutolearnProgress()
        {
            lock (this)
            {
                if (_dpmImages == null)
                {
                    return new DPMAutolearnProgress { Percent = 0 };
                }
                if (_dpmImages.Count > 0)
                {
                    Image image = _dpmImages.Dequeue();
                    foreach (LearnedCode code in decode(image, null).Select(c => learned(c, image)).Where(c => c != null))
                    {
                        LearnedCode same = _learned.FirstOrDefault(l => l.Decoder == code.Decoder && l.Symbology == code.Symbology);
                        if (same == null)
                        {
                            _learned.Add(code);
                        }
                        else
                        {
                            same.Region = Rectangle.Union(same.Region, code.Region);
                        }
                    }
                }
                _learnedShown = _learned.Count;
                return new DPMAutolearnProgress { Percent = 100 * (_dpmImagesCount - _dpmImages.Count) / _dpmImagesCount };
            }
        }

        /// <summary>
        /// No job when nothing was learned.
        /// </summary>
        public DPMAutolearnResult GetDPMAutolearnResult()
        {
            lock (this)
            {
                bool found = _learned != null && _learned.Count > 0;
                return new DPMAutolearnResult { XmlJob = found ? zip(learnedJob(_learned, true), "job.xml") : new byte[0] };
            }
        }

        public bool StopDPMAutolearn()
        {
            lock (this)
            {
                _dpmImages = null;
                return true;
            }
        }

        public EndDPMAutolearnResult EndDPMAutolearn(EndDPMAutolearnParameters parameters)
        {
            lock (this)
            {
                if (_learned == null)
                {
                    return new EndDPMAutolearnResult { Result = false, XmlJob = new byte[0] };
                }
                _dpmImages = null;
                return new EndDPMAutolearnResult { Result = true, XmlJob = zip(endLearning(_learned, (int)parameters.EndMode), "job.xml") };
            }
        }

        #endregion

        #region Learned tools in the job

        /// <summary>
        /// Add (0) or Replace (1) runs the job with the learned tools; Discard (2) keeps the
        /// running job. The learning is over.
        /// </summary>
        private byte[] endLearning(IEnumerable<LearnedCode> codes, int endMode)
        {
            if (endMode != (int)CodeAutolearnEndMode.Discard)
            {
                run(learnedJob(codes, endMode == (int)CodeAutolearnEndMode.Replace), _currentJobName);
            }
            _learned = null;
            return _currentJob;
        }

        /// <summary>
        /// The running job with a decoder tool per learned code under the recipe's tree item (and
        /// its result element in each result analysis), after the recipe's own tools when not
        /// replacing them.
        /// </summary>
        private byte[] learnedJob(IEnumerable<LearnedCode> codes, bool replace)
        {
            XmlDocument job = load(_currentJob);
            XmlElement item = (XmlElement)job.SelectSingleNode("//iartreeitem[@paramRefKey='" + _learnedIar + "']");
            var expressions = job.SelectNodes("//resultanalysis/expression").Cast<XmlElement>().ToList();
            if (replace)
            {
                foreach (XmlElement tool in item.SelectNodes("tooltreeitem|imageprocessingtool").Cast<XmlElement>().ToList())
                {
                    foreach (XmlNode reference in job.SelectNodes("//resultelement[idtoolelementreference/@paramRefKey='" + tool.GetAttribute("paramId") + "']"))
                    {
                        reference.ParentNode.RemoveChild(reference);
                    }
                    item.RemoveChild(tool);
                }
            }
            int id = job.SelectNodes("//@paramId").Cast<XmlAttribute>().Select(a => int.Parse(a.Value)).DefaultIfEmpty(0).Max() + 1;
            foreach (LearnedCode code in codes)
            {
                Rectangle r = code.Region;
                Func<double, int, long> relative = (pixels, size) => (long)Math.Round(pixels * ROI_SCALE / size);
                string tool = string.Format(TOOL, id, id + 1, id + 2, id + 3, code.Decoder.Kind, id + 4, id + 5, id + 6, id + 7, id + 8,
                    relative(r.X + r.Width / 2.0, code.Frame.Width), relative(r.Y + r.Height / 2.0, code.Frame.Height),
                    relative(r.Width, code.Frame.Width), relative(r.Height, code.Frame.Height), code.Symbology, id + 9, code.Decoder.Kind == "1d" ? OUTPUT_1D : "");
                var fragment = job.CreateDocumentFragment();
                fragment.InnerXml = tool;
                item.AppendChild(fragment);
                XmlElement treeItem = job.CreateElement("tooltreeitem");
                treeItem.SetAttribute("paramId", (id + 10).ToString());
                treeItem.SetAttribute("paramRefKey", id.ToString());
                item.InsertBefore(treeItem, item.SelectSingleNode("imageprocessingtool"));
                int next = id + 11;
                foreach (XmlElement expression in expressions)
                {
                    fragment = job.CreateDocumentFragment();
                    fragment.InnerXml = "<resultelement paramId='" + next++ + "'><idtoolelementreference paramId='" + next++ + "' paramRefKey='" + id + "' /></resultelement>";
                    expression.InsertBefore(fragment, expression.SelectSingleNode("resulttree"));
                }
                id = next;
            }
            return save(job);
        }

        /// <summary>
        /// The decoder learned from a code of a symbology the job schema knows (else null): its
        /// working region is the code's points with a quarter of its size around them.
        /// </summary>
        private static LearnedCode learned(Result code, Image image)
        {
            RectangleF? points = bounds(code);
            if (points == null)
            {
                return null;
            }
            foreach (Decoder decoder in DECODERS.Values)
            {
                int symbology = Array.IndexOf(decoder.Symbologies, code.BarcodeFormat.ToString());
                if (symbology >= 0)
                {
                    RectangleF box = points.Value;
                    int margin = (int)(Math.Max(box.Width, box.Height) / 4) + 8;
                    Rectangle region = Rectangle.Intersect(Rectangle.FromLTRB((int)box.Left - margin, (int)box.Top - margin, (int)box.Right + margin, (int)box.Bottom + margin),
                        new Rectangle(0, 0, image.Width, image.Height));
                    return new LearnedCode { Decoder = decoder, Symbology = symbology.ToString(), Region = region, Frame = new Size(image.Width, image.Height) };
                }
            }
            return null;
        }

        /// <summary>
        /// A region of interest (a workingroi, as the program writes it in the job and sends it:
        /// centre and size in 1/100000 of the image) in the image's pixels; null (the whole image)
        /// without one.
        /// </summary>
        private static Roi roi(XmlNode region, Image image)
        {
            Func<string, double> value = name => double.Parse(region.SelectSingleNode(".//" + name + "/value").InnerText, CultureInfo.InvariantCulture);
            if (region == null || region.SelectNodes(".//location/x/value|.//location/y/value|.//size/width/value|.//size/height/value").Count < 4)
            {
                return null;
            }
            double width = value("size/width") * image.Width / ROI_SCALE, height = value("size/height") * image.Height / ROI_SCALE;
            return new Roi
            {
                Left = (int)(value("location/x") * image.Width / ROI_SCALE - width / 2),
                Top = (int)(value("location/y") * image.Height / ROI_SCALE - height / 2),
                Width = (int)width,
                Height = (int)height
            };
        }

        #endregion
    }
}
