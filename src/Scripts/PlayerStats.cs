using System.Collections.Generic;
using UnityEngine;

//## Script pour créer un objet contenant les infos nécessaires pour le scoreboard

[System.Serializable]
public class PlayerStats {
  public string pName;
  public string team;
  public float score;
  /// <summary>
  /// AddScoreN appends one entry per call with no duplicate check, so the same name twice gives two
  /// entries.
  /// </summary>
  public List<ScoreN> scores = new List<ScoreN>();
  public NetworkPlayer playerNet;
  public PlayerStats(string n, string t, NetworkPlayer p){
    pName = n;
    team = t;
    playerNet = p;
    score = 0;
  }
  public virtual void AddScoreN(string n){
    ScoreN scoreX = new ScoreN(n);
    scores.Add(scoreX);
  }
}

//## Script pour créer un objet contenant les infos nécessaires pour établir une liste de victoires du joueur contre chaque adversaire
[System.Serializable]
public class ScoreN {
  public int me;
  public int en;
  public string enName;
  /// <summary>
  /// Both counters start at zero.
  /// </summary>
  public ScoreN(string n){
    me = 0;
    en = 0;
    enName = n;
  }
}
