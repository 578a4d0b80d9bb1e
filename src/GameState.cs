/*
 * Serializable enum of the screens and modes the game switches between, plus Unknown.
 */
using UnityEngine;

[System.Serializable]
public enum GameState
{
    MainScreen, ChapterSelect, LevelSelect, Leaderboard, Achievements, Game, InGameLeaderboard, Options, Credits, Summary, Buy, Unknown
}
