/*
 * Holds the list of teams and finds a team by member name, by number or by the everybody flag, and
 * finds a team setup box by number. AuditTeams recomputes teamCount and hasTeams from the teams'
 * isActive flags; those two fields only reflect the teams as of the last AuditTeams call.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TeamController : MonoBehaviour {

    public GameController controller;
    public List<Team> teams;
    public int teamCount;
    public bool hasTeams;

    public void Init(GameController tempController)
    {
        controller = tempController;
        teams = new List<Team>();
    }

    public Team FindMemberInTeams(string name)
    {
        Team foundTeam = null;
        foreach (Team team in teams)
        {
            // The name is lowercased before each team is asked, and the first team that reports
            // the member is returned; null if none does.
            if (team.FindMember(name.ToLower()))
            {
                foundTeam = team;
                break;
            }
        }

        return foundTeam;
    }

    public void AuditTeams()
    {
        teamCount = 0;
        hasTeams = false;

        foreach (Team team in teams)
        {
            if (team.isActive)
            {
                teamCount += 1;
            }
        }
        if (teamCount > 0)
        {
            hasTeams = true;
        }
    }

    public Team GetEverybodyTeam()
    {
        Team everybodyTeam = null;
        // There is no early exit, so if several teams are flagged, the last one in the list is
        // returned.
        foreach (Team team in teams)
        {
            if (team.isEverybodyTeam)
            {
                everybodyTeam = team;
            }
        }

        return everybodyTeam;
    }

    public Team FindTeamByNumber(int tempNumber)
    {
        Team foundTeam = null;
        foreach (Team team in teams)
        {
            if (team.teamNumber == tempNumber)
            {
                foundTeam = team;
                break;
            }
        }

        return foundTeam;
    }

    /// <summary>
    /// The nullable number lets callers look up a box with no number; a box's teamNumber is an int,
    /// so a null matches no box.
    /// </summary>
    public TeamSetupBoxController FindTeamSetupBoxControllerByNumber(int? tempNumber)
    {
        TeamSetupBoxController outBoxController = null;

        foreach (ScrollRect teamScrollRect in controller.displayController.teamSetupBoxes)
        {
            // Each setup box's ScrollRect is expected to carry a TeamSetupBoxController, since the
            // result is used without a null check.
            TeamSetupBoxController boxController = teamScrollRect.GetComponent<TeamSetupBoxController>();
            if (boxController.teamNumber == tempNumber)
            {
                outBoxController = boxController;
                break;
            }
        }

        return outBoxController;
    }
}
