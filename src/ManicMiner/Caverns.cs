/*
 * Loads the ordered list of caverns from an XML file under the application directory and lets
 * callers reorder it. The constructor reads the file and passes every child of the root Caverns
 * element to ConstructCavern. ConstructCavern picks a concrete cavern class from the ending of the
 * node's TypeName value; it returns null for comment nodes and for unmatched names, and such nodes
 * are left out. Each cavern receives its child position as Index. Sort uses that Index to restore
 * file order after Randomize has shuffled the list. The indexer and Count always see the list as
 * left by the latest reorder.
 */
namespace MisaRia.Games.ManicMiner
{
    using MisaRia.Games.Library;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml;

    class Caverns : ICaverns
    {
        private List<ICavern> _caverns;

        private static FileStream OpenTitleFile(string filename)
        {
            // Relative names resolve against the application's base directory, not the current
            // working directory.
            filename = Path.Combine(AppContext.BaseDirectory, filename);
            AssertHelper.Assert(File.Exists(filename));
            return File.Open(filename, FileMode.Open, FileAccess.Read);
        }

        public Caverns(IScreen screen, string filename)
        {
            XmlDocument document = new XmlDocument();
            // A null resolver keeps the loader from fetching external DTDs or entities named in
            // the file.
            document.XmlResolver = null;
            using (Stream stream = OpenTitleFile(filename))
                document.Load(stream);
            document.PreserveWhitespace = false;
            
            // The root element must be named Caverns; otherwise the indexer returns null and the
            // next line throws NullReferenceException.
            XmlElement caverns = document["Caverns"];
            int count = caverns.ChildNodes.Count;
            // The capacity is only an upper bound, since comments and unrecognised types are
            // dropped.
            _caverns = new List<ICavern>(count);

            for (int nodeIndex = 0; nodeIndex < count; nodeIndex++)
            {
                XmlNode node = caverns.ChildNodes[nodeIndex];
                // nodeIndex counts every child node, comments included, so Index is the file position
                // and can have gaps.
                ICavern cavern = ConstructCavern(screen, node, nodeIndex);
                if (cavern != null)
                {
                    _caverns.Add(cavern);
                }
            }
        }

        #region ICaverns

        public ICavern this[int index]
        {
            // index is a position in the current order, which after Randomize differs from the
            // cavern's own Index.
            get { return _caverns[index]; }
        }

        private static ICavern ConstructCavern(
            IScreen screen,
            XmlNode node,
            int index)
        {
            ICavern cavern = null;

            if (node.NodeType != XmlNodeType.Comment)
            {
                string typename = ConfigHelper.GetStringFromNode(node, "TypeName");
                // Only the ending is compared, so whatever namespace comes before the final class
                // name is ignored. Branches are tried top to bottom and the first match wins.
                if (typename.EndsWith(".Cavern"))
                {
                    cavern = new Cavern(screen, index, node);
                }
                else if (typename.EndsWith(".EugenesLair"))
                {
                    cavern = new EugenesLair(screen, index, node);
                }
                else if (typename.EndsWith(".MinerWillyMeetsTheKongBeast"))
                {
                    cavern = new MinerWillyMeetsTheKongBeast(screen, index, node);
                }
                else if (typename.EndsWith(".ReturnOfTheAlienKongBeast"))
                {
                    cavern = new ReturnOfTheAlienKongBeast(screen, index, node);
                }
                else if (typename.EndsWith(".SolarPowerGenerator"))
                {
                    cavern = new SolarPowerGenerator(screen, index, node);
                }
                else if (typename.EndsWith(".TheFinalBarrier"))
                {
                    cavern = new TheFinalBarrier(screen, index, node);
                }
                else if (typename.EndsWith(".SkylabLandingBay"))
                {
                    cavern = new SkylabLandingBay(screen, index, node);
                }
                else
                {
                    // For instance "Universal.Cavern"
                }
            }

            // Null here tells the constructor to leave the node out.
            return cavern;
        }

        public int Count
        {
            get { return _caverns.Count; }
        }

        #endregion

        #region Randomize

        public void Randomize()
        {
            // OrderBy evaluates the random key once per element and sorts stably, so caverns that
            // draw equal keys keep their current relative order. Any list positions held from
            // before now point at different caverns.
            _caverns = 
                _caverns.OrderBy(c => RandomHelper.Next(0, _caverns.Count)).ToList();
        }
        #endregion

        #region Sort

        public void Sort()
        {
            // Index values are distinct child positions, so this restores exact file order
            // whatever order the list was in.
            _caverns = _caverns.OrderBy(c => c.Index).ToList();
        }
        #endregion
    }
}
