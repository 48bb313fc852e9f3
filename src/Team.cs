/*
 * Tracks a team's roster as trimmed lowercase names, along with an active flag and an everybody
 * flag that replaces the roster with "Everybody else" in the display string. Adding a member
 * activates the team, removing one recomputes activity from the remaining count, and clearing
 * deactivates it. The leaderboard and input field are assigned from outside.
 */
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class Team {
    public List<string> members;
    public bool isEverybodyTeam;
    public string name;
    public int teamNumber;
    public bool isActive;
    public Leaderboard leaderboard;
    public InputField testBox;

    public Team() {
        members = new List<string>();
        isEverybodyTeam = false;
        isActive = false;
        teamNumber = 0;
    }

    public bool FindMember(string memberName) {
        // Normalize the name
        bool result ;
        // Only lowercases the query, so a caller must pass an already trimmed name for it to match
        // stored entries.
        if (members.Contains(memberName.ToLower())) {
            result = true;
        } else {
            result = false;
        }
        return result;
    }

    public bool AddMember(string memberName) {
        // Normalize
        
        memberName = memberName.Trim();
        // Blank or whitespace-only names are refused, and so are case-insensitive repeats: " Ann "
        // after "ann" returns false.
        if (memberName == "") {
            return false;
        }
        string tempMemberName = memberName.ToLower();
        
        bool result;
        if (!members.Contains(tempMemberName)) {
            members.Add(tempMemberName);
            isActive = true;
            result = true;
        } else {
            result = false;
        }
        return result;
    }

    public void RemoveMember(string memberName) {
        // Normalize
        string tempMemberName = memberName.Trim().ToLower();

        // Removing a name that is absent changes nothing in the list, but isActive is still
        // recomputed from the count.
        members.Remove(tempMemberName);
        if (members.Count == 0) {
            isActive = false;
        } else {
            isActive = true;
        }
    }

    public void ClearMembers() {
        members.Clear();
        isActive = false;
    }

    public string GetMembersString() {
        string membersString = "";
        if (isEverybodyTeam) {
            membersString = "Everybody else";
        } else {
            // For example, members ann and bob give "ann, bob".
            membersString = String.Join(", ", members);
        }
        return membersString;
    }

    public void SetIsEverybodyTeam(bool tempIsEverybodyTeam) {
        isEverybodyTeam = tempIsEverybodyTeam;
        // isActive simply mirrors the flag here, whatever the member count.
        if (isEverybodyTeam) {
            isActive = true;
        } else {
            isActive = false;
        }
    }
}
