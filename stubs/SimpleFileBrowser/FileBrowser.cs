// Stand-in for the SimpleFileBrowser asset's FileBrowser: instead of a dialog window it asks for a path
// on the console (through the engine stand-in's console driver) and hands back an existing file that
// matches the filter, or cancels.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace SimpleFileBrowser
{
    public class FileBrowser
    {
        public enum PickMode { Files, Folders, FilesAndFolders }

        public delegate void OnSuccess(string[] paths);
        public delegate void OnCancel();

        public class Filter
        {
            public readonly HashSet<string> extensions;

            public Filter(string name, params string[] extensions)
            {
                this.extensions = new HashSet<string>(extensions, StringComparer.OrdinalIgnoreCase);
            }
        }

        private static readonly List<Filter> filters = new List<Filter>();
        private static string defaultFilter;

        public static bool IsOpen { get; private set; }
        public static bool Success { get; private set; }
        public static string[] Result { get; private set; }

        /// <summary>
        /// showAllFilesFilter is ignored here, where the real browser adds an all-files choice; the
        /// filter's name is ignored too.
        /// </summary>
        public static void SetFilters(bool showAllFilesFilter, params Filter[] newFilters)
        {
            filters.Clear();
            filters.AddRange(newFilters);
        }

        public static bool SetDefaultFilter(string defaultFilter)
        {
            if (!filters.Exists(f => f.extensions.Contains(defaultFilter))) return false;
            FileBrowser.defaultFilter = defaultFilter;
            return true;
        }

        /// <summary>
        /// Only reports whether the folder exists; no link is added, unlike the real browser, which
        /// lists it among its quick links.
        /// </summary>
        public static bool AddQuickLink(string name, string path, Sprite icon = null)
        {
            return Directory.Exists(path);
        }

        /// <summary>
        /// Multi-selection, the initial path and filename and the button text are ignored; at most
        /// one path comes back.
        /// </summary>
        public static bool ShowLoadDialog(OnSuccess onSuccess, OnCancel onCancel, PickMode pickMode, bool allowMultiSelection = false,
            string initialPath = null, string initialFilename = null, string title = "Load", string loadButtonText = "Select")
        {
            if (IsOpen) return false;
            IsOpen = true;
            Success = false;
            Result = null;
            string kinds = defaultFilter ?? "any";
            ConsoleDriver.Ask(title + ": type the path of a file (" + kinds + "), or an empty line to cancel", line =>
            {
                IsOpen = false;
                string path = string.IsNullOrWhiteSpace(line) ? null : Path.GetFullPath(line.Trim());
                if (path != null && Accepts(path, pickMode))
                {
                    Success = true;
                    Result = new[] { path };
                    onSuccess?.Invoke(Result);
                }
                else
                {
                    if (path != null) ConsoleDriver.Print("No such file here: " + path);
                    onCancel?.Invoke();
                }
            });
            return true;
        }

        public static IEnumerator WaitForLoadDialog(PickMode pickMode, bool allowMultiSelection = false, string initialPath = null,
            string initialFilename = null, string title = "Load", string loadButtonText = "Select")
        {
            if (!ShowLoadDialog(null, null, pickMode, allowMultiSelection, initialPath, initialFilename, title, loadButtonText)) yield break;
            while (IsOpen) yield return null;
        }

        private static bool Accepts(string path, PickMode pickMode)
        {
            if (Directory.Exists(path)) return pickMode != PickMode.Files;
            if (!File.Exists(path) || pickMode == PickMode.Folders) return false;
            string extension = Path.GetExtension(path);
            return filters.Count == 0 || filters.Exists(f => f.extensions.Contains(extension));
        }
    }
}
