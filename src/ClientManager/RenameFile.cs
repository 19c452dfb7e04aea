using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using CaldaVan.ISTree;

namespace CaldaVan.ClientManager
{
    /// <summary>
    /// Rename files: a text file with one node a line, its ID, a tab and its name. The template
    /// lists a node and every node under it; the user edits the names and the file is read back.
    /// Lines that start with # are comments.
    /// </summary>
    internal static class RenameFile
    {
        /// <summary>
        /// Writes the template of target and the nodes under it.
        /// </summary>
        public static void Write(ISObject target, string fileName)
        {
            var text = new StringBuilder();
            text.AppendLine("# Rename template for " + target.ValueName + ": change the names after the tabs, keep the IDs.");
            AppendNodes(text, target);
            File.WriteAllText(fileName, text.ToString());
        }

        /// <summary>
        /// Reads the new names by node ID; on a fault returns null with errorMessage set (and
        /// errorMessage null otherwise). Every ID must be target's or of a node under it.
        /// </summary>
        public static Dictionary<uint, string> Read(ISObject target, string fileName, out string errorMessage)
        {
            var names = new Dictionary<uint, string>();
            string[] lines;
            try
            {
                lines = File.ReadAllLines(fileName);
            }
            catch (Exception e)
            {
                errorMessage = e.Message;
                return null;
            }

            for (int index = 0; index < lines.Length; index++)
            {
                string line = lines[index];
                if (line.Trim().Length == 0 || line.StartsWith("#", StringComparison.Ordinal))
                {
                    continue;
                }

                int tab = line.IndexOf('\t');
                uint id;
                if (tab < 0 || !uint.TryParse(line.Substring(0, tab).Trim(), out id))
                {
                    errorMessage = string.Format("Line {0} does not start with a node ID and a tab.", index + 1);
                    return null;
                }

                ISObject node = target.Project == null ? null : target.Project.FindNodeByID(id);
                string name = line.Substring(tab + 1).Trim();
                if (node == null || (node != target && !node.HasParent(target)))
                {
                    errorMessage = string.Format("Line {0}: node {1} is not {2} or under it.", index + 1, id, target.Name);
                    return null;
                }

                if (name.Length == 0)
                {
                    errorMessage = string.Format("Line {0}: the new name of node {1} is empty.", index + 1, id);
                    return null;
                }

                names[id] = name;
            }

            errorMessage = null;
            return names;
        }

        /// <summary>
        /// Appends the line of a node and of each node under it.
        /// </summary>
        private static void AppendNodes(StringBuilder text, ISObject node)
        {
            text.Append(node.ID).Append('\t').AppendLine(node.Name);
            foreach (ISObject child in node)
            {
                AppendNodes(text, child);
            }
        }
    }
}
