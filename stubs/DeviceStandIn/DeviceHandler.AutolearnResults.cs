// Part of the device stand-in (see Program.cs): the results document (ResultsSchema.xsd) of what
// was read on an image, one builder for the reading cycles (read) and for the code autolearn's
// previews, which show the learned decoder tools reading the codes they were learned from. ZXing
// types stay out of lambdas here (see Decoder, DeviceHandler.Results.cs).
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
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
        /// The image the code autolearn decoded.
        /// </summary>
        private Image _learnedImage;

        /// <summary>
        /// The image, then a tool result for each code that a decoder tool of the recipe reads in
        /// its working region in the symbology it searches; no tool result when nothing is read.
        /// </summary>
        private XElement read(Image image, int attIndex)
        {
            XElement results = attResult(image);
            XmlDocument job = load(_currentJob);
            if (job == null)
            {
                return results;
            }
            foreach (XmlElement tool in job.SelectNodes("//iartreeitem[@paramRefKey='" + attIndex + "']/imageprocessingtool"))
            {
                XmlElement setup = tool.SelectSingleNode("setupparameters/*") as XmlElement;
                Decoder decoder;
                if (setup == null || !DECODERS.TryGetValue(setup.LocalName, out decoder))
                {
                    continue;
                }
                int symbology = number(setup, "searchingsymbology/value");
                var watch = Stopwatch.StartNew();
                Roi region = roi(setup.SelectSingleNode("workingroi"), image);
                List<Result> codes = decode(image, region);
                // Positions are in the region's pixels, from its top-left corner as the program places it.
                var origin = region == null ? new System.Drawing.Point() : new System.Drawing.Point(region.Left, region.Top);
                foreach (Result code in codes)
                {
                    if (System.Array.IndexOf(decoder.Symbologies, code.BarcodeFormat.ToString()) == symbology)
                    {
                        results.Add(toolResultOf(tool.GetAttribute("paramId"), toolResult(decoder, code, symbology, watch.ElapsedMilliseconds, origin)));
                    }
                }
            }
            return results;
        }

        /// <summary>
        /// The results document of the image, with no tool result yet.
        /// </summary>
        private static XElement attResult(Image image)
        {
            return new XElement("attresult",
                new XElement("imageresult",
                    new XElement("size", param("width", image.Width), param("height", image.Height)),
                    param("topleftx", 0), param("toplefty", 0), param("angle", 0)));
        }

        /// <summary>
        /// The tool result of the tool (its paramId) that read what the decoder result tells.
        /// </summary>
        private static XElement toolResultOf(string tool, XElement decoderResult)
        {
            return new XElement("toolresult",
                new XAttribute("paramRefKey", 0),
                new XAttribute("paramRefKey2", tool),
                new XAttribute("phaseId", 0),
                new XAttribute("imageId", 0),
                param("logicalresult", true),
                decoderResult);
        }

        /// <summary>
        /// The codes in the region of interest of the image given, else of the extra image, with
        /// what their decoders read.
        /// </summary>
        public ReturnType StartCodeAutolearnWithImage(StartCodeAutolearnParameters parameters, Image image)
        {
            lock (this)
            {
                image = image ?? _extraImage;
                if (image == null || load(_currentJob) == null)
                {
                    return ReturnType.Failure;
                }
                var watch = Stopwatch.StartNew();
                List<Result> codes = decode(image, roi(parameters.XmlRoi == null ? null : load(parameters.XmlRoi), image));
                _learned = new List<LearnedCode>();
                foreach (Result code in codes)
                {
                    LearnedCode learnedCode = learned(code, image);
                    if (learnedCode != null && (learnedCode.Decoder.Kind == "1d" ? parameters.Include1D : parameters.Include2D))
                    {
                        learnedCode.Result = toolResult(learnedCode.Decoder, code, int.Parse(learnedCode.Symbology), watch.ElapsedMilliseconds, learnedCode.Region.Location);
                        _learned.Add(learnedCode);
                    }
                }
                _learnedImage = image;
                _learnedIar = parameters.IarId;
                _learnedShown = 0;
                return ReturnType.Success;
            }
        }

        /// <summary>
        /// One more learned code each step (OK, how many of them in percent); Finished when all
        /// are shown, with no job when none was found. The results are those of the learned tools
        /// shown (the recipe's tools of the job sent, in order).
        /// </summary>
        public NextCodeAutolearnResult NextCodeAutolearnResult()
        {
            lock (this)
            {
                if (_learned == null)
                {
                    return new NextCodeAutolearnResult { ReturnType = ReturnType.Cancelled };
                }
                bool more = _learnedShown < _learned.Count;
                if (more)
                {
                    _learnedShown++;
                }
                XElement results = attResult(_learnedImage);
                byte[] job = new byte[0];
                if (_learnedShown > 0)
                {
                    job = learnedJob(_learned.GetRange(0, _learnedShown), true);
                    XmlNodeList tools = load(job).SelectNodes("//iartreeitem[@paramRefKey='" + _learnedIar + "']/imageprocessingtool");
                    for (int i = 0; i < _learnedShown; i++)
                    {
                        results.Add(toolResultOf(((XmlElement)tools[i]).GetAttribute("paramId"), _learned[i].Result));
                    }
                    job = zip(job, "job.xml");
                }
                return new NextCodeAutolearnResult
                {
                    ReturnType = more ? ReturnType.OK : ReturnType.Finished,
                    Percent = _learned.Count == 0 ? 100 : 100 * _learnedShown / _learned.Count,
                    AttXml = job,
                    ResultsXml = Encoding.UTF8.GetBytes(results.ToString(SaveOptions.DisableFormatting))
                };
            }
        }
    }
}
