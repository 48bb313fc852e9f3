using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Bag
{
    public List<char> tiles; // tiles used in the bag
    public List<char> letters; // letters in alphabeticcal order
    private System.Random rand;

    public Bag()
    {
        this.tiles = new List<char>();
        this.letters = "ABCDEFGHIJKLMNOPQRSTUVWXYZ".ToCharArray().ToList();
        this.rand = new System.Random();
        GenerateBag();
    }

    //generate the game's bag
    public void GenerateBag()
    {
        int i = 0;
        // Fills 98 lowercase tiles, while letters holds uppercase, so tile and combo characters
        // never compare equal without a case change.
        for (i = 0; i < 12; i++)
        {
            this.tiles.Add('e');
        }

        for (i = 0; i < 9; i++)
        {
            this.tiles.Add('a');
            this.tiles.Add('i');
        }

        for (i = 0; i < 8; i++)
        {
            this.tiles.Add('o');
        }

        for (i = 0; i < 6; i++)
        {
            this.tiles.Add('n');
            this.tiles.Add('r');
            this.tiles.Add('t');
        }

        for (i = 0; i < 4; i++)
        {
            this.tiles.Add('d');
            this.tiles.Add('l');
            this.tiles.Add('s');
            this.tiles.Add('u');
        }

        for (i = 0; i < 3; i++)
        {
            this.tiles.Add('g');
        }

        for (i = 0; i < 2; i++)
        {
            this.tiles.Add('b');
            this.tiles.Add('c');
            this.tiles.Add('f');
            this.tiles.Add('h');
            this.tiles.Add('m');
            this.tiles.Add('p');
            this.tiles.Add('v');
            this.tiles.Add('w');
            this.tiles.Add('y');
        }

        this.tiles.Add('j');
        this.tiles.Add('k');
        this.tiles.Add('q');
        this.tiles.Add('x');
        this.tiles.Add('z');
    }

    //draw random tiles from the bag
    public List<char> DrawTiles(int tileCount)
    {
        List<char> drawn = new List<char>();
        // Draws come from a copy, so this.tiles never shrinks and separate calls can return the
        // same tiles.
        List<char> tilesCopy = new List<char>(this.tiles);

        for (int i = 0; i< tileCount; i++)
        {
            // Asking for more tiles than exist returns a shorter list. Zero or negative counts
            // return an empty list.
            if(tilesCopy.Count == 0)
            {
                break;
            }
            // Each index is drawn from the remaining copy, so no tile is picked twice within one
            // call.
            int index = this.rand.Next(tilesCopy.Count);
            char tile = tilesCopy.ElementAt(index);
            tilesCopy.RemoveAt(index);
            drawn.Add(tile);
        }
        return drawn;
    }

    /* 
     * generates every combination possible of letters in the alphabet, allows duplicates. Used to calculate potential words dynamically as tiles are dropped onto the board
     * computational complexity is O(n*26^n)(where n=length) so the length is limited
    */
    public HashSet<string> GenerateLetterCombos(int length)
    {
        // The cap bounds the work at 26^4 = 456,976 strings for length 4.
        if (length > 4)
        {
            return new HashSet<string>(); // quick fix to stop performance from slowing down to a crawl beyond 4 letters
        }

        HashSet<string> combosNoDuplicates = new HashSet<string>(); // limits duplicates 

        // Lengths of 1 or less skip the loop below and yield the 26 single letters.
        IEnumerable<string> query = this.letters.Select(x => x.ToString());

        for (int i = 0; i < length-1; i++)
        {
            // Each pass appends every letter to every string, so length 3 gives 26^3 = 17,576
            // strings.
            query = query.SelectMany(x => this.letters, (x, y) => x + y);
        }

        // The query is lazy, so the strings are built here rather than at SelectMany.
        foreach (var word in query)
        {
            char[] arr = word.ToCharArray(); //convert string to array
            Array.Sort(arr); //sort array

            string newWord = new string(arr); // convert sorted array back to string

            if (!combosNoDuplicates.Contains(newWord)) // add string to HashSet if its not in there
            {
                combosNoDuplicates.Add(word);
            }
        }

        return combosNoDuplicates;
    }
}
