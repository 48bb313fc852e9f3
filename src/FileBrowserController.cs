using System.Collections;
using System.Collections.Generic;
using System.IO;
using SimpleFileBrowser;
using UnityEngine;

public class FileBrowserController : MonoBehaviour
{
    public GameController controller;
    public void Init(GameController tempController)
    {
        controller = tempController;
        // Set filters (optional)
        // It is sufficient to set the filters just once (instead of each time before showing the file browser dialog), 
        // if all the dialogs will be using the same filters
        FileBrowser.SetFilters(true, new FileBrowser.Filter("Text Files", ".txt"));

        // Set default filter that is selected when the dialog is shown (optional)
        // Returns true if the default filter is set successfully
        // In this case, set .txt files as the default filter
        FileBrowser.SetDefaultFilter(".txt");

        // Add a new quick link to the browser (optional) (returns true if quick link is added successfully)
        // It is sufficient to add a quick link just once
        // Name: Users
        // Path: C:\Users
        // Icon: default (folder icon)
        FileBrowser.AddQuickLink("Users", @"C:\Users", null);

    }

    public void ShowLoadDictionaryFileDialog()
    {
        
        // Only the first selected path is passed on, and cancelling does nothing. The mode is
        // Files despite the "Select Folder" title, so a file path comes back.
        FileBrowser.ShowLoadDialog((paths) => { controller.displayController.UpdateDictionaryPathBox(paths[0]); }, () => { }, FileBrowser.PickMode.Files, false, null, null, "Select Folder", "Select");

    }

    IEnumerator ShowLoadDialogCoroutine()
    {
        // Show a load file dialog and wait for a response from user
        // Load files, Allow multiple selection: true
        // Initial path: default (Documents), Initial filename: empty
        // Title: "Select Files", Submit button text: "Load"
        yield return FileBrowser.WaitForLoadDialog(FileBrowser.PickMode.Files, true, null, null, "Select Files", "Load");

        // Success is false when the user cancels the dialog, so no files are handled then.
        if (FileBrowser.Success)
        {
            OnFilesSelected(FileBrowser.Result);
        }
    }
    private void OnFilesSelected(string[] filePaths)
    {
        // Throws if the array is empty; the value is read and then discarded.
        _ = filePaths[0];
    }
}
