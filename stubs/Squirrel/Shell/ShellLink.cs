// Stand-in for Squirrel (install/update framework): a shortcut stored in the stand-in's own plain text format
// (one Name=value line per property), not the Windows binary .lnk format.
namespace Squirrel.Shell
{
    using System;
    using System.IO;

    /// <summary>
    /// A shortcut file.
    /// </summary>
    public class ShellLink
    {
        /// <summary>
        /// The target path.
        /// </summary>
        public string Target { get; set; }

        /// <summary>
        /// The description.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// The working directory.
        /// </summary>
        public string WorkingDirectory { get; set; }

        /// <summary>
        /// Reads a shortcut saved by <see cref="Save"/>.
        /// </summary>
        public static ShellLink Load(string path)
        {
            var link = new ShellLink();
            foreach (var line in File.ReadAllLines(path))
            {
                int separator = line.IndexOf('=');
                if (separator < 0)
                {
                    continue;
                }

                string value = line.Substring(separator + 1);
                switch (line.Substring(0, separator))
                {
                    case nameof(Target):
                        link.Target = value;
                        break;
                    case nameof(Description):
                        link.Description = value;
                        break;
                    case nameof(WorkingDirectory):
                        link.WorkingDirectory = value;
                        break;
                }
            }

            return link;
        }

        /// <summary>
        /// Writes the shortcut to a file.
        /// </summary>
        public void Save(string path)
        {
            File.WriteAllLines(path, new[]
            {
                nameof(Target) + "=" + Target,
                nameof(Description) + "=" + Description,
                nameof(WorkingDirectory) + "=" + WorkingDirectory,
            });
        }
    }
}
