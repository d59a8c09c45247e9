/*
 * Parses six CSV text assets into static string grids on Awake and offers static lookups that copy
 * cells from a matching row into MapLevel, Enemy, Reward, Tower or Skill objects, or return wave
 * IDs, enemy counts and cell positions. Grids are indexed [column, row] and sized one larger than
 * the data in each direction, so loops bounded by < GetUpperBound visit exactly the parsed cells.
 * Every lookup depends on Awake having run first, and lookups that copy single values keep the
 * last matching row when an ID repeats.
 */
using UnityEngine;
using System.Text.RegularExpressions;
using System.Linq;
using System.Collections.Generic;
using System.Globalization;

public class CSVReader : MonoBehaviour
{
    public TextAsset csvFileMonterWave;
    public TextAsset csvFileMonter;
    public TextAsset csvFileHeroes;
    public TextAsset csvFileSkill;
    public TextAsset csvFileMap;
    public TextAsset csvFileReward;
    /// <summary>
    /// These grids are shared by all static lookups and stay null until a CSVReader's Awake runs;
    /// the reader object survives scene loads.
    /// </summary>
    public static string[,] gridMonterWave;
    public static string[,] gridMonter;
    public static string[,] gridHeroes;
    public static string[,] gridSkills;
    public static string[,] gridsMap;
    public static string[,] gridReward;
    // Use this for initialization
    public void Awake()
    {

        LoadDataGame();
        DebugOutputGrid(gridMonterWave);

        DontDestroyOnLoad(this.gameObject);

    }
    #region Load form csv
    private void LoadDataGame()
    {
        // Each asset must be assigned, because a missing one throws here before the grids after it
        // are filled.
        gridMonterWave = SplitCsvGrid(csvFileMonterWave.text);
        gridMonter = SplitCsvGrid(csvFileMonter.text);
        gridHeroes = SplitCsvGrid(csvFileHeroes.text);
        gridSkills = SplitCsvGrid(csvFileSkill.text);
        gridsMap = SplitCsvGrid(csvFileMap.text);
        gridReward = SplitCsvGrid(csvFileReward.text);
    }

    /// <summary>
    /// Collects every non-null column-0 cell of the wave grid whose text begins with 1 followed by
    /// index padded to three digits: index 3 gives the prefix "1003" and index 12 gives "1012".
    /// Matching is by prefix, so any text may follow, and row order is kept.
    /// </summary>
    public static List<string> getWavesIDinMap(int index)
    {
        List<string> waveID = new List<string>();


        for (int y = 0; y < (gridMonterWave.GetUpperBound(1)); y++)
        {
            if (gridMonterWave[0, y] != null)
            {

                // Enitity
                if (index < 10)
                {
                    if (gridMonterWave[0, y].StartsWith("100" + index)) {
                        waveID.Add(gridMonterWave[0, y]);
                    }
                       
                }
                else{
                    if (gridMonterWave[0, y].StartsWith("10" + index))
                    {
                        waveID.Add(gridMonterWave[0, y]);
                    }
                }
            }
        }
        return waveID;
    }
    /// <summary>
    /// Runs the same scan with type in place of the leading 1. Type 2 with index 5 gives "2005",
    /// and with index 12 gives "2012", so getWavesIDinMap(i) matches getWavesIDinMapDiff(i, 1).
    /// </summary>
    public static List<string> getWavesIDinMapDiff(int index, int type)
    {
        List<string> waveID = new List<string>();


        for (int y = 0; y < (gridMonterWave.GetUpperBound(1)); y++)
        {
            if (gridMonterWave[0, y] != null)
            {

                // Enitity
                if (index < 10)
                {
                    if (gridMonterWave[0, y].StartsWith(type + "00" + index))
                    {
                        waveID.Add(gridMonterWave[0, y]);
                    }

                }
                else
                {
                    if (gridMonterWave[0, y].StartsWith(type + "0" + index))
                    {
                        waveID.Add(gridMonterWave[0, y]);
                    }
                }
            }
        }
        return waveID;
    }
    public static void getInforMap(string ID, MapLevel map)
    {
        // Copies the row whose column 0 equals ID into map as raw strings. Columns 2, 5 to 9, 14
        // and 17 are not read, and map is left untouched when no row matches.
        for (int y = 0; y < (gridsMap.GetUpperBound(1)); y++)
        {

            if (gridsMap[0, y] != null && gridsMap[0, y] == ID)
            {
                
                map.id = gridsMap[0, y];
                map.textMap = gridsMap[1, y];
                map.minMapId = gridsMap[3, y]; 
                map.mapType = gridsMap[4, y];
                map.myHP = gridsMap[10, y];
                map.startGold = gridsMap[11, y]; 
                map.goldNum = gridsMap[12, y]; 
                map.diamon = gridsMap[13, y]; 
                map.Type = gridsMap[15, y]; 
                map.mapTime = gridsMap[16, y]; 
                map.rewardFirst = gridsMap[18, y]; 
                map.rewardSecond = gridsMap[19, y];
                map.heroesBand = gridsMap[20, y];
                map.heroesIcon = gridsMap[21, y];
                map.desMap = gridsMap[22, y];
            }

        }

    }
    /// <summary>
    /// Only column 0 is compared; float.Parse throws on empty or non-numeric cells.
    /// </summary>
    public static void getMonter(string ID, Enemy enemy)
    {
        for (int y = 0; y < (gridMonter.GetUpperBound(1)); y++)
        {
            for (int x = 0; x < (gridMonter.GetUpperBound(0)); x++)
            {
                if (x == 0 && gridMonter[x, y] == ID)
                {
                    // Columns 3 to 7 become hp, speed, mushroom, gold and damage. Invariant
                    // culture makes a dot the decimal separator, and no match leaves enemy
                    // unchanged.
                    enemy.hp = float.Parse(gridMonter[3, y], CultureInfo.InvariantCulture);
                    enemy.speed = float.Parse(gridMonter[4, y], CultureInfo.InvariantCulture);
                    enemy.mushroom = float.Parse(gridMonter[5, y], CultureInfo.InvariantCulture);
                    enemy.gold = float.Parse(gridMonter[6, y], CultureInfo.InvariantCulture);
                    enemy.damage = float.Parse(gridMonter[7, y], CultureInfo.InvariantCulture);
                }

            }


        }

    }
    /// <summary>
    /// action is static and only assigned on a match, so an ID that matches nothing returns the
    /// result of the previous successful call, or null before any match.
    /// </summary>
    static string action;
    public static string getMonterAction(string ID)
    {
        for (int y = 0; y < (gridMonter.GetUpperBound(1)); y++)
        {
            for (int x = 0; x < (gridMonter.GetUpperBound(0)); x++)
            {
                if (x == 0 && gridMonter[x, y] == ID)
                {
                    action = gridMonter[2, y];

                }
            }
        }
        return action;
    }
    /// <summary>
    /// Compares ID against every column, not only column 0, and returns column 2 of the last
    /// matching row as a float, or 1 when nothing matches.
    /// </summary>
    public static float getPathWave(string ID)
    {
        float index = 1;
        for (int y = 0; y < (gridMonterWave.GetUpperBound(1)); y++)
        {
            for (int x = 0; x < (gridMonterWave.GetUpperBound(0)); x++)
            {
                if (gridMonterWave[x, y] == ID)
                {
                    index = float.Parse(gridMonterWave[2, y], CultureInfo.InvariantCulture);
                }
            }
        }
        return index;
    }
    /// <summary>
    /// Every cell equal to ID appends its row's columns 9 and 10. Index 1, 2 or 3 then picks which
    /// reward and percent list pair receives reward cells 3, 5 and 7 and percents 4, 6 and 8; any
    /// other index adds only the image and type. This method only appends to the lists, and
    /// int.Parse uses the current culture.
    /// </summary>
    public static void getReward(string ID, Reward reward,int index)
    {
        for (int y = 0; y < (gridReward.GetUpperBound(1)); y++)
        {
            for (int x = 0; x < (gridReward.GetUpperBound(0)); x++)
            {
                if (gridReward[x, y] == ID)
                {
                    reward.imageReward.Add(gridReward[9, y]);
                    reward.type.Add(gridReward[10, y]);
                    switch (index)
	                {
                        case 1:
                            reward.reward1.Add(gridReward[3, y]);
                            reward.reward1.Add(gridReward[5, y]);
                            reward.reward1.Add(gridReward[7, y]);
                            reward.percentReward1.Add(int.Parse(gridReward[4, y]));
                            reward.percentReward1.Add(int.Parse(gridReward[6, y]));
                            reward.percentReward1.Add(int.Parse(gridReward[8, y]));
                            break;
		                case 2:
                            reward.reward2.Add(gridReward[3, y]);
                            reward.reward2.Add(gridReward[5, y]);
                            reward.reward2.Add(gridReward[7, y]);
                            reward.percentReward2.Add(int.Parse(gridReward[4, y]));
                            reward.percentReward2.Add(int.Parse(gridReward[6, y]));
                            reward.percentReward2.Add(int.Parse(gridReward[8, y]));
                            break;
                        case 3:
                            reward.reward3.Add(gridReward[3, y]);
                            reward.reward3.Add(gridReward[5, y]);
                            reward.reward3.Add(gridReward[7, y]);
                            reward.percentReward3.Add(int.Parse(gridReward[4, y]));
                            reward.percentReward3.Add(int.Parse(gridReward[6, y]));
                            reward.percentReward3.Add(int.Parse(gridReward[8, y]));
                            break;
		                default:
                            break;
	                }
                   
                    
                }
            }
        }
    }
    
    /// <summary>
    /// Reads column 4 of each row holding ID, a list of entries such as "5_3|7_2" separated by '|',
    /// and returns one float[2,2] per entry in order. For example, "5_3" gives [1,0] = 5 and [0,1]
    /// = 3, with the other two cells 0.
    /// </summary>
    public static List<float[,]> getMonterIDAndCount(string ID)
    {
        List<float[,]> f_ID = new List<float[,]>();
        List<string> result = new List<string>();
        List<int> searchIndexOf = new List<int>();
        for (int y = 0; y < (gridMonterWave.GetUpperBound(1)); y++)
        {
            for (int x = 0; x < (gridMonterWave.GetUpperBound(0)); x++)
            {
                if (gridMonterWave[x, y] == ID)
                {
                    string data_enemy = gridMonterWave[4, y];
                    // The buffers are reused for each matching row, so they must be emptied before
                    // each split.
                    searchIndexOf.Clear();
                    result.Clear();
                    for (int i=0; i < data_enemy.Length; i++)
                    {

                        if (data_enemy[i]=='|')
                        {
                            searchIndexOf.Add(i);
                        }
                        
                    }
                    if (searchIndexOf.Count == 0)
                    {
                        result.Add(data_enemy);
                    }
                    else
                    {
                        for (int i = 0; i < searchIndexOf.Count; i++)
                        {
                            if (i == 0)
                            {
                                result.Add(data_enemy.Substring(0, searchIndexOf[0]));
                            }
                            else 
                            {
                                // Takes the text between two separators: for "5_3|7_2|9_1" the
                                // positions are 3 and 7, so this is Substring(4, 3), which is
                                // "7_2".
                                result.Add(data_enemy.Substring(searchIndexOf[i - 1] + 1, (searchIndexOf[i] - searchIndexOf[i - 1]) - 1));
                            }

                        }
                        
                        // Takes the piece after the last separator; a trailing '|' yields an empty
                        // piece here.
                        result.Add(data_enemy.Substring(searchIndexOf[searchIndexOf.Count - 1] + 1));
                    }
                    foreach (string a in result)
                    {
                        // Each piece must contain '_'. Without it IndexOf returns -1 and
                        // Substring(0, -1) throws, which also happens for an empty cell or an
                        // empty piece.
                        int sear = a.IndexOf("_");
                        float[,] idData = new float[2, 2];
                        idData[1, 0] = float.Parse(a.Substring(0, sear), CultureInfo.InvariantCulture);
                        idData[0, 1] = float.Parse(a.Substring(sear + 1), CultureInfo.InvariantCulture); 
                        
                        f_ID.Add(idData);
                    }
                }
            }


        }
        return f_ID;
    }
    /// <summary>
    /// Returns the [column, row] of every cell exactly equal to data, scanning row by row and left
    /// to right. Each result is an int[1,2] with [0,0] the column and [0,1] the row. The last
    /// column and row of the grid are not searched, matching the spare ones SplitCsvGrid adds.
    /// </summary>
    public static List<int[,]> GetIndexData(string data, string[,] grid)
    {
        List<int[,]> resultList = new List<int[,]>();
        for (int y = 0; y < (grid.GetUpperBound(1)); y++)
        {
            for (int x = 0; x < (grid.GetUpperBound(0)); x++)
            {

                if (grid[x, y] == data)
                {
                    int[,] index = new int[1, 2];
                    index[0, 0] = x;
                    index[0, 1] = y;
                    resultList.Add(index);
                }
            }
        }
        return resultList;
    }

    /// <summary>
    /// Optional skill columns 20 and 22 are parsed only when not empty or null (a short row).
    /// </summary>
    public static void getHero(string ID, Tower tower)
    {
        for (int y = 0; y < (gridHeroes.GetUpperBound(1)); y++)
        {
            for (int x = 0; x < (gridHeroes.GetUpperBound(0)); x++)
            {
                // ID may match in any column, and the last matching row wins. Columns 9 to 18 must
                // all hold numbers; atkSpeed comes from 10 and normalAtk from 14.
                if (gridHeroes[x, y] == ID)
                {
                    tower.level = float.Parse(gridHeroes[9, y], CultureInfo.InvariantCulture);
                    tower.buildCost = float.Parse(gridHeroes[11, y], CultureInfo.InvariantCulture);
                    tower.sellPrice = float.Parse(gridHeroes[12, y], CultureInfo.InvariantCulture);
                    tower.atkPower = float.Parse(gridHeroes[13, y], CultureInfo.InvariantCulture);
                    tower.atkSpeed = float.Parse(gridHeroes[10, y], CultureInfo.InvariantCulture);
                    tower.atkRange = float.Parse(gridHeroes[15, y], CultureInfo.InvariantCulture);
                    tower.normalAtk = float.Parse(gridHeroes[14, y], CultureInfo.InvariantCulture);
                    if (!string.IsNullOrEmpty(gridHeroes[20,y]))
                    {
                        tower.skill = float.Parse(gridHeroes[20, y], CultureInfo.InvariantCulture);
                    }
                    if (!string.IsNullOrEmpty(gridHeroes[22,y]))
                    {
                        tower.skillPer = float.Parse(gridHeroes[22, y], CultureInfo.InvariantCulture);
                    }
                    
                    tower.AtkPerLevel = float.Parse(gridHeroes[16, y], CultureInfo.InvariantCulture);
                    tower.SkillPerLevel = float.Parse(gridHeroes[17, y], CultureInfo.InvariantCulture);
                    tower.RangePerLevel = float.Parse(gridHeroes[18, y], CultureInfo.InvariantCulture);
                }

            }


        }
    }

    static string _price;
    /// <summary>
    /// _price is static and set only on a match, so an unknown ID returns the previous result, or
    /// null before any match. Column 11 is returned unparsed.
    /// </summary>
    public static string getPriceHero(string ID)
    {
        for (int y = 0; y < (gridHeroes.GetUpperBound(1)); y++)
        {
            for (int x = 0; x < (gridHeroes.GetUpperBound(0)); x++)
            {
                if (gridHeroes[x, y] == ID)
                {
                    _price = gridHeroes[11, y];
                }
                


            }
        }
        return _price;

    }
    public static void GetSkill(string ID, Skill skill)
    {

        for (int y = 0; y < (gridSkills.GetUpperBound(1)); y++)
        {
            for (int x = 0; x < (gridSkills.GetUpperBound(0)); x++)
            {
                if (gridSkills[x, y] == ID)
                {
                    
                    // Columns 6 to 9 and 11 are parsed as floats, while 10, 12 and 13 are copied
                    // as raw strings. The last row containing ID in any column wins.
                    skill.mDamagePer = float.Parse(gridSkills[6, y], CultureInfo.InvariantCulture);
                    skill.mBuffType = float.Parse(gridSkills[7, y], CultureInfo.InvariantCulture);
                    skill.mBuffTime = float.Parse(gridSkills[8, y], CultureInfo.InvariantCulture);
                    skill.mBufferEffect = float.Parse(gridSkills[9, y], CultureInfo.InvariantCulture);
                    skill.mDamageRange= float.Parse(gridSkills[11, y], CultureInfo.InvariantCulture);
                    skill.mCriticalPer = gridSkills[10, y];
                    skill.mCriticalDamage = gridSkills[12, y];
                    skill.mBulletSpeed = gridSkills[13, y];
                    
                   
                }

            }

             
        }
    }

    public void DebugOutputGrid(string[,] grid)
    {
        string textOutput = "";
        for (int y = 0; y < grid.GetUpperBound(1); y++)
        { 
            for (int x = 0; x < (grid.GetUpperBound(0)); x++)
            {
                textOutput += grid[x, y];
                textOutput += "|";
            }
            textOutput += "\n";
        }
    }

    public string[,] SplitCsvGrid(string csvText)
    {
        // Splits on the newline character only, so lines ending in CRLF keep their carriage return
        // for SplitCsvLine to handle.
        string[] lines = csvText.Split("\n"[0]);

        int width = 0;

        // The first pass finds the widest row so the grid can be sized before filling, which means
        // each line is split twice.
        for (var i = 0; i < lines.Length; i++)
        {
            string[] row = SplitCsvLine(lines[i]);
            width = Mathf.Max(width, row.Length);
        }

        // One spare column and row are added. Cells past the end of a shorter row, and the spare
        // ones, stay null, which is why some lookups test for null or empty.
        string[,] outputGrid = new string[width + 1, lines.Length + 1];
        for (var i = 0; i < lines.Length; i++)
        {
            string[] row = SplitCsvLine(lines[i]);
            for (var j = 0; j < row.Length; j++)
            {
                outputGrid[j, i] = row[j];
                // Undoes CSV quote escaping inside a field whose outer quotes the regex already
                // removed, so doubled quotes become single ones: a field written as "say ""hi"""
                // ends up as say "hi".
                outputGrid[j, i] = outputGrid[j, i].Replace("\"\"", "\"");
            }
        }

        return outputGrid;
    }

    /// <summary>
    /// Each match is one field, captured in group x, which ExplicitCapture makes group 1. A field
    /// is either empty just before a comma, quoted and able to hold commas and doubled quotes, or
    /// unquoted text up to a comma or line break, each taking its trailing comma. For a,"b,c",,d
    /// this gives a, then b,c, then an empty string, then d. An empty line gives no fields, a final
    /// trailing comma adds none, and a carriage return at the end adds one empty field.
    /// </summary>
    public string[] SplitCsvLine(string line)
    {
        return (from Match m in Regex.Matches(line,
                            @"(((?<x>(?=[,\r\n]+))|""(?<x>([^""]|"""")+)""|(?<x>[^,\r\n]+)),?)",
                            RegexOptions.ExplicitCapture)
                select m.Groups[1].Value).ToArray();
    }
    #endregion

}
