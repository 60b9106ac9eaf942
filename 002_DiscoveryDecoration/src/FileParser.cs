using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace DiscoveryDecoration
{
    /// <summary>
    /// Reads, edits and writes one .dyf file. The file is the DecorationFilePatternContainer as
    /// XmlSerializer writes it. Paths and names are kept in the order they were added or moved to,
    /// since the first one that matches is the one used.
    /// </summary>
    public class FileParser
    {
        public FileParser()
        {
            m_patterns = new DecorationFilePatternContainer();
        }

        public DecorationFilePatternContainer Patterns
        {
            get { return m_patterns; }
        }

        /// <summary>
        /// On an error the patterns read before are kept.
        /// </summary>
        public void ReadFile(string filePath)
        {
            using (FileStream stream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            {
                m_patterns = (DecorationFilePatternContainer)m_serializer.Deserialize(stream);
            }
        }

        public void WriteFile(string filePath)
        {
            using (FileStream stream = new FileStream(filePath, FileMode.Create))
            {
                m_serializer.Serialize(stream, m_patterns);
            }
        }

        /// <summary>
        /// Adds the name under the first pattern with this path, or under a new path pattern at the
        /// end. A pair that is already there is not added twice.
        /// </summary>
        public void AddPattern(string devicePath, string deviceName)
        {
            DecorationFilePattern pattern = FindPattern(devicePath);
            if (pattern == null)
            {
                pattern = new DecorationFilePattern(devicePath);
                m_patterns.patterns.Add(pattern);
            }
            if (FindSubPattern(pattern, deviceName) == null)
            {
                pattern.subPatternContainer.subPatterns.Add(new DecorationFileSubPattern(deviceName));
            }
        }

        public void RemovePattern(DecorationFilePattern pattern)
        {
            m_patterns.patterns.Remove(pattern);
        }

        /// <summary>
        /// The path pattern stays, with its other names or none.
        /// </summary>
        public void RemovePattern(DecorationFilePattern pattern, DecorationFileSubPattern subPattern)
        {
            pattern.subPatternContainer.subPatterns.Remove(subPattern);
        }

        /// <summary>
        /// Renames the pair (oldPath, oldName). A new path moves the name, with its PortInfo, to the
        /// end of that path's names; a new path that no pattern has yet takes the old path's place,
        /// and the old path goes once it has no names left.
        /// </summary>
        public void UpdatePattern(string oldPath, string newPath, string oldName, string newName)
        {
            DecorationFilePattern pattern = FindPattern(oldPath);
            DecorationFileSubPattern subPattern = pattern != null ? FindSubPattern(pattern, oldName) : null;
            if (subPattern == null)
                return;

            subPattern.szDeviceName = newName;
            if (newPath == oldPath)
                return;

            DecorationFilePattern newPattern = FindPattern(newPath);
            if (newPattern == null)
            {
                newPattern = new DecorationFilePattern(newPath);
                m_patterns.patterns.Insert(m_patterns.patterns.IndexOf(pattern) + 1, newPattern);
            }
            pattern.subPatternContainer.subPatterns.Remove(subPattern);
            newPattern.subPatternContainer.subPatterns.Add(subPattern);
            if (pattern.subPatternContainer.subPatterns.Count == 0)
                m_patterns.patterns.Remove(pattern);
        }

        public void MovePatternUp(DecorationFilePattern pattern)
        {
            Move(m_patterns.patterns, pattern, -1);
        }

        public void MovePatternDown(DecorationFilePattern pattern)
        {
            Move(m_patterns.patterns, pattern, 1);
        }

        public void MovePatternUp(DecorationFilePattern pattern, DecorationFileSubPattern subPattern)
        {
            Move(pattern.subPatternContainer.subPatterns, subPattern, -1);
        }

        public void MovePatternDown(DecorationFilePattern pattern, DecorationFileSubPattern subPattern)
        {
            Move(pattern.subPatternContainer.subPatterns, subPattern, 1);
        }

        public void IncreaseVersion()
        {
            m_patterns.version++;
        }

        public int GetVersion()
        {
            return m_patterns.version;
        }

        private DecorationFilePattern FindPattern(string devicePath)
        {
            return m_patterns.patterns.Find(delegate(DecorationFilePattern pattern) { return pattern.szDevicePath == devicePath; });
        }

        private static DecorationFileSubPattern FindSubPattern(DecorationFilePattern pattern, string deviceName)
        {
            return pattern.subPatternContainer.subPatterns.Find(delegate(DecorationFileSubPattern subPattern) { return subPattern.szDeviceName == deviceName; });
        }

        /// <summary>
        /// Swaps the item with its neighbour; the first item does not move up nor the last down.
        /// </summary>
        private static void Move<T>(List<T> list, T item, int offset)
        {
            int index = list.IndexOf(item);
            int newIndex = index + offset;
            if (index < 0 || newIndex < 0 || newIndex >= list.Count)
                return;

            list[index] = list[newIndex];
            list[newIndex] = item;
        }

        private DecorationFilePatternContainer m_patterns;
        private XmlSerializer m_serializer = new XmlSerializer(typeof(DecorationFilePatternContainer));
    }
}
