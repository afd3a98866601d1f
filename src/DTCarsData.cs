/*
 * Loads car definitions and shared upgrade tables from the CarsData JSON resource on first access
 * to Instance, then computes car abilities from them. An ability is the car's InitialAttribute
 * entry at the CarsAbility ordinal, plus an addition chosen by the upgrade level that PlayerData
 * reports. GetAbilityValue divides that sum by the matching maximum to give a fraction. Upgrade
 * cost and spline speed also read the player's level.
 */
using LitJson;
using UnityEngine;
public class DTCarsData
{
    /// <summary>
    /// A struct, so ReadCarsData fills each carsData element in place through its array index.
    /// </summary>
    public struct CarData
    {
        public string Name;
        
        public int Quality;

        public int Life;

        public int[] MaxLevel;

        public float[] InitialAttribute;

        public int[] UpgradeCost;

        public float SplineSpeed;//样条速度

        public string Suggestion;

        public string CarSkill;
    }
    public enum CarsAbility
    {
        SprintTime,
        Speed,
        Gas,
        Attack,
    }

    static DTCarsData _Instance;

    public int CarsAmount;

    public CarData[] carsData;

    public float[] SprintTimeAddition;
    public int[] SpeedAddition;
    public int[] GasAddition;
    public float[] SplineSpeedAddtion;

    public int[] AttackAddtion;

    public float MaxSprintTime;
    public float MaxSpeed;
    public float MaxGas;
    public float MaxAttack;

    public static DTCarsData Instance{
        get{
            if(_Instance == null){
                _Instance = new DTCarsData();
                _Instance.ReadCarsData ();
            }
            return _Instance;
        }
    }

    void ReadCarsData ()
    {
        JsonData CarsDataJD = JsonMapper.ToObject<JsonData>(Resources.Load<TextAsset>("Data_EN/" + "CarsData").text);
        CarsAmount = (int)CarsDataJD["CarsAmount"];
        carsData = new CarData[CarsAmount];
        for(int i=0;i<CarsAmount;i++){
            // Cars are keyed Car1 to CarN, where N is CarsAmount.
            JsonData CarJD = CarsDataJD["Car" + (i+1)];
            carsData[i].Name = (string)CarJD["Name"];

            carsData[i].Quality = (int)CarJD["Quality"];

            carsData[i].Life = (int)CarJD["Life"];

            carsData[i].MaxLevel = JsonMapper.ToObject<int[]>((CarJD["MaxLevel"]).ToJson());

            carsData[i].InitialAttribute = JsonMapper.ToObject<float[]>((CarJD["InitialAttribute"]).ToJson());

            carsData[i].UpgradeCost = JsonMapper.ToObject<int[]>((CarJD["UpgradeCost"]).ToJson());

            // LitJson holds non-integer numbers as double, hence the cast through double before
            // float.
            carsData[i].SplineSpeed = (float)(double)CarJD["SplineSpeed"];

            carsData[i].Suggestion = (string)CarJD["Suggestion"];

            carsData[i].CarSkill = (string)CarJD["CarSkill"];
        }
        // These addition tables are shared by all cars and indexed by level - 1.
        JsonData UpgradeAdditionJD = CarsDataJD["UpgradeAddition"];
        SprintTimeAddition = JsonMapper.ToObject<float[]>((UpgradeAdditionJD["SprintTime"]).ToJson());
        SpeedAddition = JsonMapper.ToObject<int[]>((UpgradeAdditionJD["Speed"]).ToJson());
        GasAddition = JsonMapper.ToObject<int[]>((UpgradeAdditionJD["Gas"]).ToJson());
        SplineSpeedAddtion = JsonMapper.ToObject<float[]>((UpgradeAdditionJD["SplineSpeed"]).ToJson());
        AttackAddtion = JsonMapper.ToObject<int[]>((UpgradeAdditionJD["AttackAddtion"]).ToJson());
        MaxSprintTime = (float)(double)UpgradeAdditionJD["MaxSprintTime"];
        MaxSpeed = (int)UpgradeAdditionJD["MaxSpeed"];
        MaxGas = (int)UpgradeAdditionJD["MaxGas"];
        MaxAttack = (int)UpgradeAdditionJD["MaxAttack"];
    }

    public float GetAbilityValue(int CarId,CarsAbility Ability){
        switch(Ability){
        	case CarsAbility.SprintTime:
                return GetAbility(CarId,Ability)/ MaxSprintTime;
        case CarsAbility.Speed:
                return GetAbility(CarId,Ability)/ MaxSpeed;
        case CarsAbility.Gas:
                return GetAbility(CarId,Ability)/ MaxGas;
        case CarsAbility.Attack:
                return GetAbility(CarId,Ability)/ MaxAttack;
        default:
        	break;
        }
            return -1;
    }

    public float GetAbility(int CarId,CarsAbility Ability){
        int level = PlayerData.GetCarAbilityLevel(CarId,(int)Ability);
        return GetAbility (CarId, level, Ability);
    }

    /// <summary>
    /// Level 0 adds nothing; level L adds entry L - 1 of the ability's addition table. Attack
    /// instead adds a percentage of the base: base 50 with AttackAddtion 20 gives 50 + 0.2 × 50 =
    /// 60.
    /// </summary>
    public float GetAbility(int CarId, int level,CarsAbility Ability){
        switch(Ability){
            case CarsAbility.SprintTime:
                return carsData[CarId].InitialAttribute [(int)Ability] + ((level > 0)? SprintTimeAddition[level - 1]:0);
            case CarsAbility.Speed:
                return carsData[CarId].InitialAttribute [(int)Ability] + ((level > 0)? SpeedAddition[level - 1]:0);
            case CarsAbility.Gas:
                return carsData[CarId].InitialAttribute [(int)Ability] + ((level > 0)? GasAddition[level - 1]:0);
            case CarsAbility.Attack:
                return carsData [CarId].InitialAttribute [(int)Ability] + ((level > 0) ? (AttackAddtion [level - 1] / 100f)*carsData [CarId].InitialAttribute [(int)Ability] : 0); // 按照百分比计算，若需要直接参加计算排名，修改这里
            default:
                break;
        }
        return -1;
    }

    /// <summary>
    /// Scales the car's SplineSpeed by 1 plus the addition for its Speed level, so it follows Speed
    /// upgrades.
    /// </summary>
    public float GetSlineSpeed(int CarId){
        int LevelSpeed = PlayerData.GetCarAbilityLevel(CarId, (int)CarsAbility.Speed);
        return (carsData [CarId].SplineSpeed) * ( 1+ ((LevelSpeed >0)?SplineSpeedAddtion[LevelSpeed-1]:0));
    }

    public int GetAbbilityUpgradeCost(int CarId, CarsAbility Ability){
        int level = PlayerData.GetCarAbilityLevel (CarId, (int)Ability);
        // The cost doubles per level and adds a growing flat part: base 1000 at level 3 gives 4 ×
        // 1000 + 3 × 500 = 5500, and at level 1 it is just the base.
        return (int)(Mathf.Pow (2, level - 1) * (carsData [CarId].UpgradeCost [(int)Ability]) + (Mathf.Pow (2, level - 1) - 1) * 500);
    }

    public int GetCarQuality(int CarId){
        return carsData [CarId].Quality;
    }
}
