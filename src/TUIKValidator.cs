/*
 * Validates a fixed survey form XML file in a given folder through two chained Saxon XSLT runs.
 * The first run applies iso_svrl_for_xslt2.xsl to the .sch schema, and its output becomes the
 * stylesheet for the second run over the form. Both schema files are found in a TUIK subfolder of
 * a directory read from the registry. Success or failure is decided by searching the second run's
 * output text for "failed-assert", and the verdict comes back as a string code.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Saxon.Api;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Schema;
using Microsoft.Win32;

namespace TuikSch
{
    public class TUIKValidator
    {
       


    
        /// <summary>
        /// Builds the source document and compiles the stylesheet, both from URIs. It throws if the
        /// compiler recorded any errors. The serialized result goes into a memory stream that is
        /// rewound to position 0, so callers can read it from the start.
        /// </summary>
        static Stream Transform(Uri xmluri, Uri xsluri)
        {
       		Console.WriteLine("Creating Saxon Processor..");
            Processor processor = new Processor();

			Console.WriteLine("Loading source : " + xmluri);
            XdmNode doc1 = processor.NewDocumentBuilder().Build(xmluri);

      
			XsltCompiler comp = processor.NewXsltCompiler();
			comp.ErrorList = new List<Exception>();
			Console.WriteLine("Transforming source : " + xmluri);
			XsltTransformer transformer = comp.Compile(xsluri).Load();
			if (comp.ErrorList.Count != 0)
                throw new Exception("Exception loading xsl!");
			transformer.InitialContextNode = doc1;
			Serializer traceOut = new Serializer();

			MemoryStream ms = new MemoryStream();
			traceOut.SetOutputStream(ms);

			transformer.Run(traceOut);
			ms.Position = 0;
			return ms;
        }

        /// <summary>
        /// Same steps as the URI overload, but both inputs are streams. A stream carries no
        /// location of its own, so the document gets an explicit base URI. The XmlUrlResolver is
        /// used when the stylesheet resolves external references.
        /// </summary>
        static Stream Transform(Stream xmlstream, Stream xslstream)
        {
            Processor processor = new Processor();
            //http://saxonica.com/html/documentation/javadoc/net/sf/saxon/dotnet/DotNetTransformerFactory.html?is-external=true
            DocumentBuilder builder = processor.NewDocumentBuilder();
            builder.BaseUri = new Uri("file://c:/");
            XdmNode doc = builder.Build(xmlstream);
            XsltCompiler comp = processor.NewXsltCompiler();
            comp.ErrorList = new List<Exception>();
            comp.XmlResolver = new XmlUrlResolver();
            XsltTransformer transformer = comp.Compile(xslstream).Load();
            if (comp.ErrorList.Count != 0)
                throw new Exception("Exception loading xsl!");

            transformer.InitialContextNode = doc;
            Serializer traceOut = new Serializer();

            MemoryStream ms = new MemoryStream();
            traceOut.SetOutputStream(ms);

            transformer.Run(traceOut);
            ms.Position = 0;
            return ms;
        }
        


        /// <summary>
        /// Returns "ok", or "nok" followed by the character offset of the first "failed-assert" (an
        /// offset of 512 gives "nok512"). Any exception thrown in the body is caught and returned
        /// as "nokex" plus its message.
        /// </summary>
        public string tuikvalidate(string folder)
        {
         
            try
            {
       
             	
				string netsispath;

				RegistryKey netsiskey;
				// On a 64-bit OS the key is read from the Wow6432Node branch, where 32-bit program
				// settings are kept.
				if(Environment.Is64BitOperatingSystem)
			    {
					netsiskey = Registry.LocalMachine.OpenSubKey(@"Software\Wow6432Node\Netsis\8.0\Ticari");
			    }
			    else
			    {
					 netsiskey = Registry.LocalMachine.OpenSubKey(@"Software\Netsis\8.0\Ticari");
			    }


			    if( netsiskey.GetValue("ProgramDizini")  !=null)	
				netsispath = Path.Combine(netsiskey.GetValue("ProgramDizini").ToString(), "TUIK");
				else
				netsispath = "";
				netsiskey.Close();
				
				
				
				Uri xmluri = new Uri(Path.Combine(netsispath, "tuik_evt_yshi.sch"));
				Uri xsluri = new Uri(Path.Combine(netsispath, "iso_svrl_for_xslt2.xsl"));
				
				
                // This stream is the generated validating stylesheet, and it is passed as the XSLT
                // of the second transform.
                using (Stream xsl = Transform(xmluri, xsluri))
                {
                    
                   	using (var file = new FileStream(folder + "\\2015_TUIK_Anket_Formu_test_utf_v.xml", FileMode.Open, FileAccess.Read, FileShare.Read))
					{
						// process file stream
						using (Stream result = Transform(file, xsl))
						{
							result.Position = 0;
							StreamReader reader = new StreamReader(result);
							string strresult = reader.ReadToEnd();

							// A plain text search is used, so a match anywhere in the output
							// counts as a failure.
							int idx = strresult.IndexOf("failed-assert");
						 
							if (idx == -1)
							{
							
								return "ok";
							}
							else
							{
								// The full output is saved as results.xml only when a failure is
								// found.
								File.WriteAllText(folder + "\\results.xml", strresult);
								return "nok" + idx;
							}
				
						}
					}
                }




            }
            catch ( Exception ex )
            {
                return "nokex" + ex.Message;
            }
        }
    }

}
