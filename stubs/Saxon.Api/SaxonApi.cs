// Stand-in for Saxon-HE's .NET API, which no registry here serves: only the members that
// TUIKValidator calls. The transform is handed on to Saxon-HE for Java (libsaxonhe-java).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using System.Xml;

namespace Saxon.Api
{
    public class Processor
    {
        public DocumentBuilder NewDocumentBuilder()
        {
            return new DocumentBuilder();
        }

        public XsltCompiler NewXsltCompiler()
        {
            return new XsltCompiler();
        }
    }

    public class XdmNode
    {
        internal string File;
    }

    public class DocumentBuilder
    {
        public Uri BaseUri { get; set; }

        public XdmNode Build(Uri uri)
        {
            return new XdmNode { File = uri.LocalPath };
        }

        public XdmNode Build(Stream stream)
        {
            return new XdmNode { File = Save(stream) };
        }

        internal static string Save(Stream stream)
        {
            string path = Path.GetTempFileName();
            using (FileStream file = File.Create(path))
                stream.CopyTo(file);
            return path;
        }
    }

    public class XsltCompiler
    {
        public List<Exception> ErrorList { get; set; }
        public XmlResolver XmlResolver { get; set; }

        /// <summary>
        /// Compiles nothing, unlike Saxon, which compiles the stylesheet here and throws on static
        /// errors. ErrorList and XmlResolver are ignored, so stylesheet errors surface only when
        /// Run starts java, as a plain Exception carrying its error output.
        /// </summary>
        public XsltExecutable Compile(Uri uri)
        {
            return new XsltExecutable { File = uri.LocalPath };
        }

        public XsltExecutable Compile(Stream stream)
        {
            return new XsltExecutable { File = DocumentBuilder.Save(stream) };
        }
    }

    public class XsltExecutable
    {
        internal string File;

        public XsltTransformer Load()
        {
            return new XsltTransformer { Stylesheet = File };
        }
    }

    public class XsltTransformer
    {
        internal string Stylesheet;
        public XdmNode InitialContextNode { get; set; }

        public void Run(Serializer destination)
        {
            ProcessStartInfo start = new ProcessStartInfo("java", "-cp /usr/share/java/Saxon-HE.jar net.sf.saxon.Transform \"-s:"
                + InitialContextNode.File + "\" \"-xsl:" + Stylesheet + "\"");
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            start.RedirectStandardError = true;
            using (Process java = Process.Start(start))
            {
                Task<string> errors = java.StandardError.ReadToEndAsync();
                java.StandardOutput.BaseStream.CopyTo(destination.Output);
                java.WaitForExit();
                if (java.ExitCode != 0)
                    throw new Exception(errors.Result);
            }
        }
    }

    public class Serializer
    {
        internal Stream Output;

        public void SetOutputStream(Stream stream)
        {
            Output = stream;
        }
    }
}
