/*
 * Builds the setup screens for DisplayController: a scroll-view team box with its own
 * TeamSetupBoxController, the Twitch configuration panel, plain text labels, and the layout of the
 * questions panel. Widgets come from the prefabs held by controller, and positions and sizes are
 * given as fractions, not pixels. Destructive team changes go through the shared dialog box:
 * UpdateDialogBox sets the text and the yes/no callbacks, then ShowDialogBoxPanel shows it. Team
 * boxes and the questions panel are added to resizableUIElements.
 */
using System.Linq;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.Rendering;
using UnityEngine.UI;



public partial class DisplayController : MonoBehaviour
{
	/// <summary>
	/// Places every widget relative to the box's tempPosition and tempSize. For tempSize (0.4,
	/// 0.5), the fields are 0.38 by 0.05 and the buttons 0.304 by 0.075 with font 0.0375. The
	/// member box then sits 0.55 below tempPosition, Add at 0.625, Clear at 0.725 and the toggle at
	/// 0.8. The team name box sits above at +0.033.
	/// </summary>
	public ScrollRect CreateTeamSetupBox(int teamNumber, Vector2 tempPosition, Vector2 tempSize, Transform targetTransform)
	{
		
		float tempXFactor = 0.95f;
		float ySpaceBetweenElements = 0.05f;
		
		Vector2 newTempSize = new Vector2(tempSize.x * tempXFactor, ySpaceBetweenElements);
		Vector2 buttonSize = new Vector2(newTempSize.x * 0.8f, ySpaceBetweenElements * 1.5f);
		float buttonFontSize = buttonSize.y * 0.5f;
		
		ScrollRect tempReturnValue = CreateUIElement(controller.scrollViewPrefab, tempPosition, tempSize, targetTransform);

		// The controller lives on the scroll view's GameObject, so it is created and destroyed
		// with the box.
		TeamSetupBoxController tempController = tempReturnValue.gameObject.AddComponent<TeamSetupBoxController>();

		InputField tempTeamNameBox = CreateUIElement(controller.inputFieldPrefab, tempPosition + new Vector2(tempSize.x/2, ySpaceBetweenElements/1.5f), newTempSize, targetTransform, null, 0.02857143f);
		InputField tempNewMemberBox = CreateUIElement(controller.inputFieldPrefab, tempPosition + new Vector2(tempSize.x/2, -(ySpaceBetweenElements * 1f + tempSize.y)), newTempSize, targetTransform, null, 0.02857143f);



		Button tempAddMemberButton = CreateUIElement(controller.buttonPrefab, tempPosition + new Vector2(tempSize.x/2, -(ySpaceBetweenElements * 2.5f + tempSize.y)), buttonSize, targetTransform, "Add Member", buttonFontSize);
		Button tempClearTeamButton = CreateUIElement(controller.buttonPrefab, tempPosition + new Vector2(tempSize.x/2, -(ySpaceBetweenElements * 4.5f + tempSize.y)), buttonSize, targetTransform, "Clear Team", buttonFontSize);
		
		Toggle tempIsEverybodyTeamToggle = CreateUIElement(controller.togglePrefab, tempPosition + new Vector2(tempSize.x/3, -(ySpaceBetweenElements * 6f + tempSize.y)), new Vector2(newTempSize.x/1.5f, ySpaceBetweenElements), targetTransform);
		tempIsEverybodyTeamToggle.gameObject.GetComponent<ToggleController>().InitToggle(controller, tempIsEverybodyTeamToggle, "checkbox", "full");
		tempIsEverybodyTeamToggle.GetComponent<SetupFieldController>().associatedText = CreateUIElement(controller.infoLabelTextPrefab, tempPosition + new Vector2(newTempSize.x + (tempSize.x/7), -(ySpaceBetweenElements * 6f + tempSize.y)), new Vector2(newTempSize.x * 2f, ySpaceBetweenElements), targetTransform, "Team is \"everybody else\"", 0.02631579f, textAnchor: TextAnchor.MiddleLeft);
		// Starts the toggle unchecked without raising onValueChanged, so no confirmation dialog
		// appears during setup.
		tempIsEverybodyTeamToggle.SetIsOnWithoutNotify(false);
		
	
		// The error text is as wide as the box and one tenth of its height, with no offset.
		Vector2 tempTeamErrorTextSize = new Vector2(tempSize.x, tempSize.y / (8 + 2));
		Vector2 tempTeamErrorTextOffset = new Vector2(0, 0);
		tempController.Init(this, tempReturnValue, tempTeamNameBox, tempNewMemberBox, tempAddMemberButton, tempClearTeamButton, tempIsEverybodyTeamToggle, tempTeamErrorTextSize, tempTeamErrorTextOffset, teamNumber);
		
		// Registered so the team box takes part in resizing along with the other elements.
		resizableUIElements.Add(tempController);
		
		
		tempTeamNameBox.onEndEdit.AddListener((a) => {tempController.UpdateTeamName();});
	
		tempNewMemberBox.onEndEdit.AddListener((a) =>
		{
			// onEndEdit also fires when the field loses focus, so this check adds a member only
			// when Enter ended the edit; clicking away adds nothing.
			if (Input.GetKeyDown(KeyCode.Return)){
				string tempNewMemberName = tempController.GetNewMemberBoxText();
				tempController.AddMemberToBox(tempNewMemberName);
			}
		});

		tempAddMemberButton.onClick.AddListener(() =>
        {
			string tempNewMemberName = tempController.GetNewMemberBoxText();
			tempController.AddMemberToBox(tempNewMemberName);
        });
		
		tempClearTeamButton.onClick.AddListener(() => {
			// ClearTeam runs only if "Yes" is chosen; "No" just hides the dialog.
			UpdateDialogBox("Are you sure you want to clear all players from this team?", "Yes", "No", tempController.ClearTeam, HideDialogBoxPanel);
			ShowDialogBoxPanel();
		});
		
		// Only checking the box asks for confirmation, because it removes the current players;
		// unchecking calls SetIsEverybodyTeam at once. If "No" is chosen, CancelSetIsEverybodyTeam
		// turns the box back off.
		tempIsEverybodyTeamToggle.onValueChanged.AddListener(delegate(bool a) {
			if (tempIsEverybodyTeamToggle.isOn == true){
				UpdateDialogBox("Are you sure you want to make this team an 'everybody team'? This will remove all current players from the team.", "Yes", "No", tempController.SetIsEverybodyTeam, () => {CancelSetIsEverybodyTeam(tempIsEverybodyTeamToggle);});
				ShowDialogBoxPanel();
			} else {
				tempController.SetIsEverybodyTeam();
			}
		});
		
		tempNewMemberBox.placeholder.gameObject.GetComponent<Text>().text = "Enter twitch username";
		tempNewMemberBox.placeholder.gameObject.GetComponent<Text>().alignment = TextAnchor.MiddleLeft;
		
		tempTeamNameBox.placeholder.gameObject.GetComponent<Text>().text = "Enter team name (max length: " + maxTeamNameLength + ")";
		tempTeamNameBox.placeholder.gameObject.GetComponent<Text>().alignment = TextAnchor.MiddleLeft;
		// Gives each new box the default name "Team N" from its number.
		tempTeamNameBox.text = "Team " + (teamNumber).ToString();

		tempTeamNameBox.characterLimit = maxTeamNameLength;

		// Setting text in code does not raise onEndEdit, so the controller is updated here to pick
		// up the default name.
		tempController.UpdateTeamName();


		return tempReturnValue;
	}
	
	/// <summary>
	/// Unchecks without notify so onValueChanged does not fire again and call SetIsEverybodyTeam
	/// for the cancelled change.
	/// </summary>
	public void CancelSetIsEverybodyTeam(Toggle tempToggle){
		tempToggle.SetIsOnWithoutNotify(false);
		HideDialogBoxPanel();
	}
	
	/// <summary>
	/// Stacks the three input fields at heights 0.643, 0.571 and 0.5, a step of about 0.071. Each
	/// field has its label at x 0.25, to the left of the field at x 0.5. The created widgets are
	/// kept in the twitch fields of this class.
	/// </summary>
	public void InitTwitchSetupPanel()
    {
        Transform tempTransform = controller.twitchSetupPanel.transform;
        
		twitchSetupPanelTitle = CreateUIElement(controller.infoLabelTextPrefab, new Vector2(0.5f, 0.9375f), new Vector2(0.5f, 0.125f), tempTransform, "Twitch Configuration", 0.0625f, textAnchor: TextAnchor.MiddleCenter);

        twitchUsernameBox = CreateUIElement(controller.inputFieldPrefab, new Vector2(0.5f, 0.64285720f), new Vector2(0.25f, 0.06428572f), tempTransform, null, 0.02857143f);
        twitchUsernameBox.GetComponent<SetupFieldController>().associatedText = CreateUIElement(controller.infoLabelTextPrefab, new Vector2(0.25f, 0.64285720f), new Vector2(0.25f, 0.071428575f), tempTransform, "Twitch Username:", 0.035f);

        twitchChannelNameBox = CreateUIElement(controller.inputFieldPrefab, new Vector2(0.5f, 0.5714286f), new Vector2(0.25f, 0.06428572f), tempTransform, null, 0.02857143f);
        twitchChannelNameBox.GetComponent<SetupFieldController>().associatedText = CreateUIElement(controller.infoLabelTextPrefab, new Vector2(0.25f, 0.5714286f), new Vector2(0.25f, 0.071428575f), tempTransform, "Twitch Channel Name:", 0.035f);

        twitchOauthPasswordBox = CreateUIElement(controller.inputFieldPrefab, new Vector2(0.5f, 0.5f), new Vector2(0.25f, 0.06428572f), tempTransform, null, 0.02857143f, verticalWrapMode: VerticalWrapMode.Overflow);
        // Password content type masks the OAuth token as it is typed.
        twitchOauthPasswordBox.contentType = InputField.ContentType.Password;
        twitchOauthPasswordBox.GetComponent<SetupFieldController>().associatedText = CreateUIElement(controller.infoLabelTextPrefab, new Vector2(0.25f, 0.5f), new Vector2(0.25f, 0.071428575f), tempTransform, "Twitch OAUTH:\n (include \"oauth:\")", 0.035f);
	    
        closeTwitchSetupPanelButton = CreateUIElement(controller.buttonPrefab, new Vector2(0.9166667f, 0.0625f), new Vector2(0.125f, 0.0625f), tempTransform, "Save/Close", 0.03125f);
        
		closeTwitchSetupPanelButton.onClick.AddListener(HideTwitchSetupPanel);

		// Called last, once all the fields it may fill exist.
		PopulateTwitchSetupPanel();
		
		
	}
	
	/// <summary>
	/// Unlike CreateUIElement, this sets a world position and an integer pixel font size. SetParent
	/// with one argument keeps that world position.
	/// </summary>
	public Text CreateSetupText(string tempTextString, Vector2 tempPosition, Vector2 tempSize, int tempFontSize, Transform tempTransform)
	{
		
		Text tempInfoLabelText = Instantiate(controller.infoLabelTextPrefab);
		tempInfoLabelText.text = tempTextString;
		tempInfoLabelText.transform.position = tempPosition;
		tempInfoLabelText.GetComponent<RectTransform>().sizeDelta = tempSize;
		tempInfoLabelText.fontSize = tempFontSize;
		tempInfoLabelText.transform.SetParent(tempTransform);
		return tempInfoLabelText;
	}
	
	/// <summary>
	/// Passes tempDisplayText as the label text to CreateUIElement, with the integer font size
	/// widened to its float parameter.
	/// </summary>
	public Text CreateSetupTextUIElement(string tempTextString, Vector2 tempPosition, Vector2 tempSize, string tempDisplayText, int tempFontSize, Transform tempTransform)
	{
		
		return CreateUIElement(controller.infoLabelTextPrefab, tempPosition, tempSize, tempTransform, tempDisplayText, tempFontSize);
	}
	
	
	
	
	/// <summary>
	/// Fills the area to the right of the side bar and below the top bar. With sideBarWidth 0.2 and
	/// topBarHeight 0.1, the size is (0.8, 0.9) and the centre is (0.6, 0.45).
	/// </summary>
	public void InitQuestionsPanel(){
		
		UIElement tempQuestionsPanel = controller.questionsPanel.GetComponent<UIElement>();
		
		tempQuestionsPanel.Init(controller);
		
		tempQuestionsPanel.ignoreChildText = true;
		
		float tempNewElementWidth = 1.0f - gameplayDefs.sideBarWidth;
		float tempNewElementHeight = 1.0f - gameplayDefs.topBarHeight;
		tempQuestionsPanel.Size = new Vector2(tempNewElementWidth, tempNewElementHeight);
		tempQuestionsPanel.Position = new Vector2(gameplayDefs.sideBarWidth + tempNewElementWidth/2.0f, (1 - gameplayDefs.topBarHeight) - (tempNewElementHeight/2.0f));
		
		// The check keeps repeated calls from adding the panel to the list twice.
		if (!resizableUIElements.Contains(tempQuestionsPanel)){
			resizableUIElements.Add(tempQuestionsPanel);
		}
		
	}
	
	
	/// <summary>
	/// Empties the lists as well as destroying the panel's children, so neither list keeps
	/// references to destroyed labels or buttons.
	/// </summary>
	public void ClearGameplayPanel(){
		
		DestroyAllObjectsInPanel(controller.gameplayPanel);
		
		topFinisherLabels.Clear();
		effectsButtons.Clear();
	}
	



}
