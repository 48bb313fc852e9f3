/*
 * Builds and manages one team's setup panel. Init wires in the scene's input fields, buttons,
 * toggle and scroll view, then creates a fresh Team and registers it with the game's team
 * controller. Typed names go through AddMemberToBox, which asks the Team to accept the name and
 * only then adds a cell with a label and an X button to the scroll view. Every add, remove and
 * clear keeps the Team's members and setupBoxCells in step. Cell size and spacing are stored as
 * screen fractions, and UpdateSize turns them into pixels.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TeamSetupBoxController : MonoBehaviour, IResizable
{
    public DisplayController displayController;

    public ScrollRect setupBox;
    public InputField newMemberBox, teamNameBox;
    public Button addButton, clearButton;
    public Toggle isEverybodyTeamToggle;

    public int teamNumber;

    public Team team;

    public Vector2 setupBoxCellSize;
    public Vector2 setupBoxCellSpacing;

    public List<Image> setupBoxCells;

    private float _fontSize;
    public float FontSize { get => _fontSize; set { _fontSize = value; UpdateFontSize(); } }

    public void Init(DisplayController tempController, ScrollRect tempSetupBox, InputField tempTeamNameBox, InputField tempNewMemberBox, Button tempAddButton, Button tempClearButton, Toggle tempIsEverybodyTeamToggle, Vector2 tempSetupBoxCellSize, Vector2 tempSetupBoxCellSpacing, int tempTeamNumber)
    {
        displayController = tempController;

        setupBox = tempSetupBox;
        teamNameBox = tempTeamNameBox;
        newMemberBox = tempNewMemberBox;
        addButton = tempAddButton;
        clearButton = tempClearButton;
        isEverybodyTeamToggle = tempIsEverybodyTeamToggle;

        // cell size and spacing
        // *** must be fractions of the screen
        setupBoxCellSize = tempSetupBoxCellSize;
        setupBoxCellSpacing = tempSetupBoxCellSpacing;

        // Font size is a fraction of screen height equal to 80% of the cell's height fraction, so
        // a cell 0.05 tall gives 0.04.
        FontSize = tempSetupBoxCellSize.y * 0.8f;

        team = new Team();

        // Each Init call adds another Team to the shared list, so calling Init twice on one box
        // registers two teams.
        displayController.controller.teamController.teams.Add(team);

        setupBoxCells = new List<Image>();

        // This must run after the Team exists, because it also writes the number onto the Team.
        SetTeamNumber(tempTeamNumber);

        Resize();
    }

    // resizing ============================
    public void Resize()
    {
        UpdatePosition();
        UpdateSize();
        UpdateFontSize();
    }

    public void UpdatePosition()
    {
    }

    public void UpdateFontSize()
    {
    }

    public void UpdateSize()
    {
        GridLayoutGroup gridLayoutGroup = setupBox.GetComponentInChildren<GridLayoutGroup>();

        // Fractions become pixels per axis: a 0.2 by 0.05 cell on a 1920 by 1080 screen gives 384
        // by 54.
        gridLayoutGroup.cellSize = setupBoxCellSize * new Vector2(displayController.screenWidth, displayController.screenHeight);

        gridLayoutGroup.spacing = setupBoxCellSpacing * new Vector2(displayController.screenWidth, displayController.screenHeight);
    }

    // add / remove members ================================
    public string GetNewMemberBoxText()
    {
        return newMemberBox.text;
    }

    public void AddMemberToBox(string memberName)
    {
        // if its an everybody team
        if (team.isEverybodyTeam)
        {
            return;
        }

        // add member to the team
        bool wasMemberAdded = team.AddMember(memberName);

        // When the Team rejects the name, the typed text stays in the box and no cell is made.
        if (!wasMemberAdded)
            return;


        newMemberBox.text = "";

        Vector2 cellSize = setupBoxCellSize;

        // The cell is built from the submitted answer prefab under the scroll view's content, so
        // it scrolls with the list.
        Image tempCell = displayController.CreateUIElement(displayController.controller.submittedAnswerPrefab, new Vector2(), cellSize, setupBox.content.transform, null, FontSize).GetComponent<Image>();

        UIElement tempTextElement = tempCell.GetComponentInChildren<Text>().GetComponent<UIElement>();

        tempTextElement.Init(displayController.controller, new Vector2(), cellSize, tempCell.transform, memberName, FontSize, null, TextAnchor.MiddleLeft);

        // Registering the label lets the display controller resize it, and UIElement.OnDestroy
        // takes it off that list when the cell is destroyed.
        displayController.resizableUIElements.Add(tempTextElement);

        // create exit button
        displayController.CreateUIElement(displayController.controller.buttonPrefab, new Vector2(cellSize.x / 3, 0), new Vector2(cellSize.x / 5, cellSize.y), tempCell.transform, "X", FontSize * 0.7f).GetComponent<Button>().onClick.AddListener(delegate { RemoveMemberFromBox(tempCell, memberName); });

        // The delegate above captures this cell and this name, so each X button removes only its
        // own row.
        setupBoxCells.Add(tempCell);

        // select the member box so the user can type
        newMemberBox.ActivateInputField();

        // This runs after the new cell and button exist, so the color update reaches them.
        displayController.UpdateUIColors();
    }

    public void RemoveMemberFromBox (Image tempCell, string memberName)
    {
        // remove member from team
        team.RemoveMember(memberName);

        // Dropping the cell from the list first keeps FindMemberCell from returning an object that
        // is about to be destroyed.
        setupBoxCells.Remove(tempCell);


        // delete every component in the cell
        foreach (Transform child in tempCell.transform)
        {
            // Unity destroys these at the end of the frame, so the cell still holds its children
            // for the rest of this call.
            Destroy(child.gameObject);
        }

        Destroy(tempCell.gameObject);
    }

    public void RemoveMemberFromBoxByMemberName(string memberName)
    {
        // Nothing happens when no cell carries that name.
        Image memberCell = FindMemberCell(memberName);

        if (memberCell != null)
        {
            RemoveMemberFromBox(memberCell, memberName);
        }
    }

    public Image FindMemberCell(string memberName)
    {
        Image memberCell = null;

        foreach (Image cell in setupBoxCells)
        {
            // The first Text under a cell is its name label, so the X button's text is not
            // matched, and the first matching cell wins.
            if (cell.GetComponentInChildren<Text>().text == memberName)
            {
                memberCell = cell;

                break;
            }
        }

        return memberCell;
    }

    public void UpdateTeamName()
    {
        // The box text is copied as is, including when it is empty.
        team.name = teamNameBox.text;
    }

    public void SetTeamNumber(int tempTeamNumber)
    {
        // Keeps the box's number and its Team's number the same.
        teamNumber = tempTeamNumber;

        team.teamNumber = tempTeamNumber;
    }


    // clearing and toggling
    public void ClearTeam()
    {
        displayController.ClearScrollView(setupBox);
        // The cells go with the scroll view, so FindMemberCell must not meet them afterwards.
        setupBoxCells.Clear();

        // need to clear member list on the team too
        team.ClearMembers();
    }

    public void SetIsEverybodyTeam()
    {
        bool isOn = isEverybodyTeamToggle.isOn;

        // The Team's flag is set before clearing, so while the toggle is on, AddMemberToBox
        // ignores typed names.
        team.SetIsEverybodyTeam(isOn);

        // if on, clear the team and set active
        if (isOn)
        {
            // Turning the toggle on drops every member already listed, both the cells and the Team
            // entries.
            ClearTeam();

            team.isActive = true;
        }

        // if off, set inactive
        else
        {
            team.isActive = false;
        }
    }
}
