/*
 * Reads a CVZ model file into an Object3D. LoadFromFile checks the first four characters to pick a
 * reader, and the 'PK' branch goes to LoadCvz2. LoadCvz2 walks the archive entries by name. Entry
 * "001" fills a private property set with a tag, a three-part version and a CadMode. That CadMode
 * then decides whether entry "002" is copied to a temporary file and passed to
 * OpenCascade.TesselateBREP, which adds child meshes to the shared result.
 */
using System;
using System.IO;
using Selratia.Biz.ObjectViewer3D.Core;
using Selratia.Biz.ObjectViewer3D.Objects;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using Selratia.Biz.ObjectViewer3D.Tools.OpenCascade;

namespace Selratia.Biz.ObjectViewer3D.Tools.ObjectLoader
{

    public class ObjectLoaderCvz : IObjectLoader
    {

        public Object3D LoadFromFile(string path)
        {
            char[] mail = new char[4];
            // The file is open only while the header is read, and it is closed before the chosen
            // loader opens it again by path.
            using (BinaryReader fileReader = new BinaryReader(new FileStream(path, FileMode.Open, FileAccess.Read)))
            {
                // read the first four characters
                for (int i = 0; i < 4; i++)
                    mail[i] = fileReader.ReadChar();
            }

            if (mail[0] == 0x1F && mail[1] == -117 && mail[2] == 0x08)
            {
                EngineCoreHelper.Logger.Info("Loading CVZ version 1");
                return LoadCvz1(path);
            }
            
            // 'P' 'K' are the leading bytes of a zip archive, the container that LoadCvz2 opens
            // with ZipFile.
            if (mail[0] == 'P' && mail[1] == 'K' )
            {
                EngineCoreHelper.Logger.Info("Loading CVZ version 2");
                return LoadCvz2(path);
            }

            EngineCoreHelper.Logger.Error("Could not determine version of cvz file. Will return null.");
            return null;
        }

        public Object3D LoadCvz1(string path)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Dispatches on exact entry names in archive order, and ignores directories and unknown
        /// names. State passes between iterations through properties, so "001" must come before
        /// "002" and "003". If it comes later, CadMode is still CadNone when those entries are
        /// seen, and they are skipped.
        /// </summary>
        public Object3D LoadCvz2(string path)
        {
            ZipFile fF = new ZipFile(System.IO.File.OpenRead(path));

            Cvz2PropertySet properties = new Cvz2PropertySet();
            properties.CadMode = CadMode.CadNone;
            // Collects the children added by tesselation, and is returned even when no geometry
            // was added.
            DynamicObject result = new DynamicObject();
            
            try
            {
            foreach(ZipEntry entry in fF)
            {
                if (!entry.IsFile)
                    continue;
                
                String entryName = entry.Name;
                using (Stream inputStream = fF.GetInputStream(entry))
                switch (entryName)
                {
                    case "001":
                    {
                        using (StreamReader readerVersion = new StreamReader(inputStream))
                        {
                            properties.FileTag = readerVersion.ReadLine();
                            // TryParse leaves 0 on a missing or non-numeric line, since ReadLine
                            // returns null at end of stream. A short header therefore yields
                            // version 0.0.0 and mode 0, which is CadNone.
                            int.TryParse(readerVersion.ReadLine(), out properties.VersionMajor);
                            int.TryParse(readerVersion.ReadLine(), out properties.VersionMinor);
                            int.TryParse(readerVersion.ReadLine(), out properties.VersionPatchLevel);
                            int mode;
                            int.TryParse(readerVersion.ReadLine(), out mode);
                            // The cast does not check range, so a value such as 7 becomes an
                            // unnamed CadMode that matches neither the "002" nor the "003" test.
                            properties.CadMode = (CadMode)mode;
                        }
                        
                        // validate versioning.
                        VersionFamily version = ComputeVersionFamily(properties.VersionMajor,
                            properties.VersionMinor,
                            properties.VersionPatchLevel);
                        // Rejection needs both a tag other than "CVZIN" and an unknown family. For
                        // example, tag "CVZIN" with version 9.9.9 passes.
                        if (properties.FileTag != "CVZIN" && version == VersionFamily.FamilyUnkown)
                        {
                            EngineCoreHelper.Logger.Error("Validation for CVZ2 failed on file: "+ path);
                            throw new ApplicationException("CVZ2 file validation failed");
                        }

                        break;
                    }
                    case "002":
                    {
                        if (properties.CadMode == CadMode.CadSurface)
                        {
                            // this is a BREP, we need to use OCC to tesselate it, therefore we do not
                            // load it right here. Since OCC does not support direct memory access, we
                            // need to unpack it to a temporary folder first. Sigh...

                            string outDir = System.IO.Path.GetTempFileName();
                            // GetTempFileName has already created an empty file at outDir.
                            // File.Create truncates it, and the entry stream is copied in
                            // 4096-byte chunks.
                            byte[] buffer = new byte[4096]; 
                            using (FileStream streamWriter = System.IO.File.Create(outDir))
                            {
                                StreamUtils.Copy(inputStream, streamWriter, buffer);
                            }

                            // Tesselation failures are only logged, so the temporary file is still
                            // deleted and loading continues with whatever children were already
                            // added.
                            try
                            {
                                OpenCascade.OpenCascade.TesselateBREP(result, outDir);
                            }
                            catch(Exception ex)
                            {
                                EngineCoreHelper.Logger.Error("Could not tesselate the brep. Exception: " + ex);
                            }
                            
                            // now delete it.
                            File.Delete(outDir);
                        }
                        break;
                    }
                    case "003":
                    {
                        if (properties.CadMode == CadMode.CadTrimesh)    
                            throw new NotImplementedException();
                        break;
                    }
                }
            }
            }
            finally
            {
                // Closing in finally releases the archive even when validation throws, before the
                // exception leaves the method.
                fF.Close();
            }
            result.MakeCentered();
            return result;
        }

        /// <summary>
        /// Values correspond to the integer on the fifth line of entry "001".
        /// </summary>
        private enum CadMode : int
        {
            CadNone = 0,
            CadSurface = 1,
            CadTrimesh = 2
        }
        
        private struct Cvz2PropertySet
        {
            public string FileTag;
            public int VersionMajor;
            public int VersionMinor;
            public int VersionPatchLevel;
            public CadMode CadMode;
        }
        
        /// <summary>
        /// Values are plain labels, not bit flags. FamilyUnkown is implicitly 0, and 3 is not
        /// assigned.
        /// </summary>
        private enum VersionFamily
        {
            FamilyUnkown,
            Family310 = 1,
            Family312 = 2,
            Family320 = 4,
            Family321 = 5,
            Family330 = 6,
            Family340 = 7,
            Family400 = 8,
            Family405 = 9,
            Family410 = 10
        }

        /// <summary>
        /// Maps a version triple to a family through cascading range checks, and anything unmatched
        /// stays FamilyUnkown. For 3.1.5, patch 5 fails &lt; 1 and passes &lt; 8, giving Family312.
        /// Version 4.0.6 gives Family405, while 3.0.8 and 4.3.0 give FamilyUnkown. Minors 1, 2 and
        /// 4 of major 4 all map to Family410.
        /// </summary>
        private VersionFamily ComputeVersionFamily(int versionMajor, int versionMinor, int versionPatchLevel)
        {
            VersionFamily result = VersionFamily.FamilyUnkown;
            if (versionMajor == 3)
            {
                if (versionMinor == 0)
                {
                    if(versionPatchLevel < 8)
                        result = VersionFamily.Family310;
                }
                
                if (versionMinor == 1)
                {
                    if(versionPatchLevel < 1)
                        result = VersionFamily.Family310;
                    else if(versionPatchLevel < 8)
                        result = VersionFamily.Family312;
                }

                if (versionMinor == 2)
                {
                    if (versionPatchLevel < 1)
                        result = VersionFamily.Family320;
                    else if (versionPatchLevel < 5)
                        result = VersionFamily.Family321;
                }

                if (versionMinor == 3 && versionPatchLevel < 1)
                {
                    result = VersionFamily.Family330;
                }

                if (versionMinor == 4 && versionPatchLevel < 8)
                {
                    result = VersionFamily.Family340;
                }
            }

            if (versionMajor == 4)
            {
                if(versionMinor == 0)
                {
                    if (versionPatchLevel < 5)
                        result = VersionFamily.Family400;
                    else if (versionPatchLevel < 9)
                        result = VersionFamily.Family405;
                }

                if (versionMinor == 1 && versionPatchLevel < 8)
                    result = VersionFamily.Family410;

                if (versionMinor == 2 && versionPatchLevel < 8)
                {
                    result = VersionFamily.Family410;
                }

                if (versionMinor == 4 && versionPatchLevel < 2)
                    result = VersionFamily.Family410;
            }
            
            return result;
        }
    }
}
