/*
 * Holds one level as a list of checkpoints, each holding its own spawns.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BRITEVEX.Battle
{
    public class LevelInformation
    {
        public List<CheckPointInfomation> spawnLevel = new List<CheckPointInfomation>();
    }
}
