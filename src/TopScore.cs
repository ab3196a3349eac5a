/*
 * Keeps the best scores in a singleton backed by PlayerPrefs. On creation it parses the saved
 * string of entries separated by "%". addInfo appends each positive score with a fresh id,
 * reorders the list, and saves the leading top_size entries only when the new score reached them.
 * The last owner name is saved alongside it. Three string builders produce aligned columns of
 * places, names and values, with a " (new)" marker for the latest score that made the list.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class TopScore {

    private const string top_score_key = "top_score";
    private const string default_top_score_string = "unavailable";

    private const string owner_name_key = "owner";
    private const string default_owner_name_string = "J. Snow";

    private const string scores_divider = "%";

    /// <summary>
    /// Only this many leading entries are shown, saved or ranked; the in-memory list can hold more.
    /// </summary>
    private const int top_size = 1;

    /// <summary>
    /// Set from addInfo as its returned place minus one, so a first place becomes 0, the index
    /// prepareTopListNumsInString marks as new.
    /// </summary>
    private int last_run_place_in_top = -1;

    private List<ScoreShell> top;

    private int max_id;

    private string last_owner;

    private TopScore()
    {
        init();
    }

    private static TopScore instance = new TopScore();

    public static TopScore getInstance()
    {
        return instance;
    }

    //debug--only
    public void clearData(){
        // DeleteAll clears every PlayerPrefs key, including those of other helpers, not just the
        // scores.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
    }

    public int addInfo(int value, string owner, long timestamp){
        int place = -1;
        if (value > 0){
            // Ids only grow, and max_id was raised past every loaded id, so getPlaceOfId can find
            // the new entry after sorting.
            top.Add(new ScoreShell(++max_id, value, owner, timestamp));
            sortScore();
            place = getPlaceOfId(max_id);
            //save only if score in top
            if (place > 0) {
                saveTop();
            }
        }
        //save last owner
        if (!last_owner.Equals(owner)){
            PlayerPrefs.SetString(owner_name_key, owner);
            PlayerPrefs.Save();
            last_owner = owner;
        }
        last_run_place_in_top = place - 1;
        return place;
    }

    //0 - if score cant be in top
    public int scoreCanBeInTop(int value){
        // Returns the 1-based place a score would take, or 0: with an empty list any value gets 1,
        // and against a stored best of 50 a score of 60 gets 1 while 40 gets 0.
        int place = -1;
        if (top != null){
            for (int i = 0; i < top_size; i++){
                if (top.Count > i){
                    if (value > top[i].Value){
                        place = i;
                        break;
                    }
                } else {
                    place = i;
                    break;
                }
            }
        }
        return ++place;
    }
    
    private void saveTop()
    {
        PlayerPrefs.SetString(top_score_key, topToString(top_size));
        PlayerPrefs.Save();
    }

    private int getPlaceOfId(int score_id)
    {
        // Returns the 1-based place of the id among the leading top_size entries, or -1 when it
        // fell below them.
        int place = -1;
        if (top != null && top.Count > 0)
        {
            for (int i = 0; i < top_size && i < top.Count; i++)
            {
                if (top[i].Id == score_id)
                {
                    place = i + 1;
                    break;
                }
            }
        }
        return place;
    }

    private void sortScore()
    {
        if (top != null && top.Count > 1)
        {
            // Order comes from ScoreShell.CompareTo; the ranking code treats index 0 as the best.
            top.Sort((x,y) => x.CompareTo(y));
        }
    }

    public List<ScoreShell> getTop()
    {
        List<ScoreShell> current_top;
        if (top != null && top.Count > 0)
        {
            // Reached only with at least one entry, and top_size is 1, so the range always fits.
            current_top = top.GetRange(0, top_size);
        }
        else
        {
            current_top = new List<ScoreShell>();
        }
        return current_top;
    }

    public string prepareTopListNumsInString()
    {
        // Each builder starts with one newline and adds one line per entry, so the three strings
        // line up row for row when shown side by side.
        string str = "\n";
        for (int i = 0; i < top_size && i < top.Count;i++){
            str += "\n";
            str = str + (i+1) + ".";
            if (last_run_place_in_top == i){
                str += " (new)";
            }
        }
        return str;
    }

    public void resetLastRunPlace(){
        last_run_place_in_top = -1;
    }

    public string prepareTopListNamesInString()
    {
        string str = "\n";
        ScoreShell current_shell;
        for (int i = 0; i < top_size && i < top.Count; i++)
        {
            current_shell = top[i];
            str += "\n";
            str += current_shell.Owner;
        }
        return str;
    }

    public string prepareTopListValuesInString()
    {
        string str = "\n";
        ScoreShell current_shell;
        for (int i = 0; i < top_size && i < top.Count; i++)
        {
            current_shell = top[i];
            str += "\n";
            str += current_shell.Value;
        }
        return str;
    }

    private string topToString(int top_num)
    {
        // Returns null for an empty list; otherwise entries are joined with the divider, with none
        // before the first.
        string str = null;
        if (top != null && top.Count > 0)
        {
            bool first = true;
            for (int i = 0; i < top_num && i < top.Count; i++)
            {
                if (first)
                {
                    str = string.Empty;
                    first = false;
                }
                else
                {
                    str += scores_divider;
                }
                str += top[i].getAsString();
            }
        }
        return str;
    }

    public string getLastOwnerName()
    {
        return last_owner;
    }

    private void init()
    {
        top = new List<ScoreShell>();
        max_id = 0;
        string from_memory = PlayerPrefs.GetString(top_score_key, default_top_score_string);
        // The default text means nothing was saved, so the list stays empty.
        if ((from_memory != null) && (from_memory.Length > 0) && !from_memory.Equals(default_top_score_string)){
            try
            {
                string[] top_values = from_memory.Split(scores_divider.ToCharArray());
                if ((top_values != null) && (top_values.Length > 0))
                {
                    ScoreShell current_score_shell;
                    foreach (string score in top_values)
                    {
                        // An entry that fails to parse is logged and skipped, so one bad record
                        // does not discard the rest.
                        try
                        {
                            current_score_shell = new ScoreShell(score);
                            if (current_score_shell != null)
                            {
                                top.Add(current_score_shell);
                                if (current_score_shell.Id > max_id)
                                {
                                    // Tracking the highest loaded id keeps new ids unique after a
                                    // restart.
                                    max_id = current_score_shell.Id;
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            Debug.LogError(e.Message);
                        }
                    }
                    sortScore();
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e.Message);
            }
        }
        last_owner = PlayerPrefs.GetString(owner_name_key, default_owner_name_string);
    }

}
