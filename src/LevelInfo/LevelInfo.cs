/*
 * Defines the level description used for XML serialization. A Level holds LevelSettings and paths,
 * and each path holds nodes, lines and wave rules whose MobsInfo sets mob counts, colors,
 * sequences and bonuses. XmlSerializer attributes fix the element and attribute names. Each type's
 * Clone builds new nested objects and arrays instead of sharing them, so editing a copy leaves the
 * source unchanged. ToString gives debug text.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using System.Linq;

public class Level
{
    public Level(LevelSettings levelSettings, List<LevelInfo.Path> paths)
    {
        LevelSettings = levelSettings;
        Paths = paths;
    }

    /// <summary>
    /// A default level starts with default settings and no paths.
    /// </summary>
    public Level() : this(new LevelSettings(), new List<LevelInfo.Path>())
    {
    }

    [XmlElement("LevelSettings")]
    public LevelSettings LevelSettings;

    [XmlElement("Paths")]
    public List<LevelInfo.Path> Paths;

    public override string ToString()
    {
        var sb = new StringBuilder();

        sb.Append("\n--- Level with paths: ");
        foreach (var path in Paths)
        {
            sb.Append(" " + path);
        }

        sb.Append("\nLevelSettings: \n " + LevelSettings);

        return sb.ToString();
    }

    public Level Clone()
    {
        var cloneL = new Level();
        cloneL.LevelSettings = LevelSettings.Clone();
        cloneL.Paths = new List<LevelInfo.Path>();
        foreach (var path in Paths)
        {
            cloneL.Paths.Add(path.Clone());
        }
        return cloneL;
    }
}

public class LevelSettings
{
    /// <summary>
    /// The stars come before the two positions in the parameter order, but after them in the field
    /// list.
    /// </summary>
    public LevelSettings(int number, int gameschema, int generalschema, int gengralschemavalue , string backgroundName, int star1, int star2, int star3, Node dalrivioPosition, Node semPosition, bool isComics, string idComics)
    {
        Number = number;
        GameSchema = gameschema;
        generSchema = generalschema;
        GeneralSchemaValue = gengralschemavalue;
        BackgroundName = backgroundName;
        DalrivioPosition = dalrivioPosition;
        SemPosition = semPosition;
        Star1 = star1;
        Star2 = star2;
        Star3 = star3;
        IsComics = isComics;
        IdComics = idComics;

    }

    /// <summary>
    /// Defaults: number 1, both schemas 1, schema value 0, background "b-01", all stars 0, both
    /// positions at the origin with the largest scale, no comics, and IdComics holding the text
    /// "null" rather than a null reference.
    /// </summary>
    public LevelSettings() : this(1, 1, 1, 0, "b-01", 0, 0, 0, new Node(), new Node(), false, "null")
    {}

    [XmlElement("Number")]
    public int Number;

    [XmlElement("GameSchema")]
    public int GameSchema;
    
    /// <summary>
    /// The XML element is named GeneralSchema, which differs from the field name generSchema.
    /// </summary>
    [XmlElement("GeneralSchema")]
    public int generSchema;
    
    [XmlElement("GeneralSchemaValue")]
    public int GeneralSchemaValue;
    
    [XmlElement("DalrivioPosition")]
    public Node DalrivioPosition;  
    
    [XmlElement("SemPosition")]
    public Node SemPosition;  

    [XmlElement("BackgroundName")]
    public string BackgroundName;

    // star 1
    [XmlElement("Star1")]
    public int Star1;

    // star 2
    [XmlElement("Star2")]
    public int Star2;

    // star 3
    [XmlElement("Star3")]
    public int Star3;

	[XmlElement("IsComics")]
    public bool IsComics;

    [XmlElement("IdComics")]
    public string IdComics;
	

    public override string ToString()
    {
        return string.Format("\nLevelSettings with Number: {0} \n", Number);
    }

    /// <summary>
    /// The cloned DalrivioPosition always has a ScaleMob of 1.
    /// </summary>
    public LevelSettings Clone()
    {
        return new LevelSettings
        {
            Number = Number, 
            GameSchema = GameSchema,
            generSchema = generSchema,
            GeneralSchemaValue = GeneralSchemaValue,
            BackgroundName = BackgroundName, 
            DalrivioPosition = new Node(DalrivioPosition.X, DalrivioPosition.Y, 1f),  
            SemPosition = SemPosition.Clone(),
            Star1 = Star1, 
            Star2 = Star2, 
            Star3 = Star3,
            IsComics = IsComics,
            IdComics = IdComics
        };
    }
}

public class Line
{      
    public enum LayerType
    {
        Top,
        Bottom
    }


    public enum ShadowType
    {
        Left,
        Down,
        Right
    }


    public Line()
    {}

    /// <summary>
    /// Shadow and Layer are plain ints, so the XML holds numbers rather than enum names.
    /// </summary>
    [XmlElement("Shadow")] 
    public int Shadow;

    [XmlElement("Layer")]
    public int Layer;

    public override string ToString()
    {
        return string.Format("Line Shadow {0} Layer {1}", Shadow, Layer);
    }

    public Line Clone()
    {
        return new Line
        {
            Layer = Layer,
            Shadow = Shadow
        };
    }
}

public class WaveRules
{
    public WaveRules(int speed, int draftPosition, int bonusDelay, MobsInfo mobsInfo)
    {
        Speed = speed;
        DraftPosition = draftPosition;
        BonusDelay = bonusDelay;
        MobsInfo = mobsInfo;
    }

    /// <summary>
    /// Defaults: speed 60, draft position 500, bonus delay 3 and a default MobsInfo.
    /// </summary>
    public WaveRules() : this(60, 500, 3, new MobsInfo())
    {}
   
    /// <summary>
    /// Speed, DraftPosition and BonusDelay are attributes of the WaveRules element, while MobsInfo
    /// is a child element.
    /// </summary>
    [XmlAttribute("Speed")] 
    public int Speed;

    [XmlAttribute("DraftPosition")]
    public int DraftPosition;

    [XmlAttribute("BonusDelay")]
    public int BonusDelay;

    [XmlElement("MobsInfo")]
    public MobsInfo MobsInfo;

    public override string ToString()
    {
        return string.Format("BonusDelay: {0}, DraftPosition: {1}, Speed: {2}, MobsInfo {3}", BonusDelay, DraftPosition, Speed, MobsInfo);
    }

    public WaveRules Clone()
    {
        return new WaveRules()
        {
            Speed = Speed,
            DraftPosition = DraftPosition,
            BonusDelay = BonusDelay,
            MobsInfo = MobsInfo.Clone()
        };
    }
}

public class MobsInfo
{
    public MobsInfo(int countMobs, int countColor, int bonusRatio, int[] sequences, int[] bonuses)
    {
        if (sequences.Count() != 6 && bonuses.Count() != 6)
        {
            throw new Exception("Array size must be 6");
        }
        
        BonusRatio = bonusRatio;
        Sequences = sequences;
        Bonuses = bonuses;
        CountColor = countColor;
        CountMobs = countMobs;
    }

    /// <summary>
    /// Default: 20 mobs, 4 colors, bonus ratio 0, 40 in the S1X sequence slot and 1 in the Bomb
    /// bonus slot.
    /// </summary>
    public MobsInfo() : this(20, 4, 0, new int[]{40, 0, 0, 0, 0, 0}, new int[]{1, 0, 0, 0, 0, 0})
    {}

    /// <summary>
    /// Indexes Bonuses by the enum's int value, so Bomb through Infectoid reach slots 0 to 5. None
    /// is 6, which is past the end of a six-item array and throws IndexOutOfRangeException.
    /// </summary>
    public int this[BonusMobType i]
    {
        get
        {
            return this.Bonuses[(int)i];
        }

        set
        {
            this.Bonuses[(int)i] = value;
        }
    }

    /// <summary>
    /// S1X to S6X map to Sequences slots 0 to 5.
    /// </summary>
    public int this[SequenceTypes i]
    {
        get
        {
            return this.Sequences[(int) i];
        }

        set
        {
            this.Sequences[(int)i] = value;
        }
    }

    /// <summary>
    /// Each color has its own bit, so colors combine with OR; for example Red | Blue is 0x9.
    /// </summary>
    [Flags]
    public enum MobColor
    {
        None = 0,
        Red = 0x1,
        Orange = 0x2,
        Green = 0x4,
        Blue = 0x8,
        Violet = 0x10,
        Pink = 0x20
    }

    public enum BonusMobType
    {
		Bomb = 0,
        Stopper = 1,
        Reverce = 2,
        Trap = 3,
		Spectr = 4,
		Infectoid = 5,
		None = 6,

    }   

    [XmlArray("Sequences")]
    public int[] Sequences;

    [XmlArray("Bonuses")]
    public int[] Bonuses;

    [XmlElement("BonusRatio")]
    public int BonusRatio;

    [XmlElement("CountColor")]
    public int CountColor;
    
    [XmlElement("CountMobs")]
    public int CountMobs;

    public enum SequenceTypes : int
    {
        S1X = 0, 
        S2X = 1, 
        S3X = 2, 
        S4X = 3, 
        S5X = 4, 
        S6X = 5
    }

    public override string ToString()
    {
        // The two arrays are formatted with their default ToString, which prints the type name
        // rather than their items.
        return string.Format ("BonusAmmount: {0}, Bonuses: {1}, Sequences: {2}", BonusRatio, Bonuses, Sequences);
    }

    public MobsInfo Clone()
    {
        return new MobsInfo
        {
            BonusRatio = BonusRatio,
            Sequences = Sequences.Clone() as int[],
            Bonuses = Bonuses.Clone() as int[],
            CountColor = CountColor,
            CountMobs = CountMobs
        };
    }
}

public class Node
{
    public const float MIN_SCALE_MOB = 0.28125f;
    public const float MAX_SCALE_MOB = 0.5625f;

    public Node(float x, float y, float scaleMob)
    {
        X = x;
        Y = y;
        ScaleMob = scaleMob;
    }

    /// <summary>
    /// A default node sits at the origin with MAX_SCALE_MOB, 0.5625.
    /// </summary>
    public Node() : this(0f, 0f, MAX_SCALE_MOB)
    {}
   
    [XmlAttribute("X")]
    public float X;

    [XmlAttribute("Y")]
    public float Y;    
    
    [XmlAttribute("ScaleMob")]
    public float ScaleMob;

    public override string ToString()
    {
        return string.Format("Node [{0}; {1}; {2}]", X, Y, ScaleMob);
    }

    public Node Clone()
    {
        return new Node(X, Y, ScaleMob);
    }

    public UnityEngine.Vector2 ToVec2()
    {
        return new UnityEngine.Vector2(X, Y);
    }

    public UnityEngine.Vector3 ToVec3()
    {
        // Z is always 0, so every converted node lies in one plane.
        return new UnityEngine.Vector3(X, Y, 0f);
    }
}

namespace LevelInfo
{
    public class Path
    {
        public Path(List<Node> nodes, List<Line> lines, List<WaveRules> waveRules)
        {
            Nodes = nodes;
            Lines = lines;
            WaveRules = waveRules;
        }

        public Path() : this(new List<Node>(), new List<Line>(), new List<WaveRules>())
        {
        }

        [XmlArray("Nodes")]
        [XmlArrayItem("Node")]
        public readonly List<Node> Nodes;

        [XmlElement("Lines")]
        public readonly List<Line> Lines;

        [XmlElement("WaveRules")] 
        public readonly List<WaveRules> WaveRules;

        public override string ToString()
        {
            var sb = new StringBuilder();

            sb.Append("\n Path with Nodes: ");

            foreach (var node in Nodes)
            {
                sb.Append("\n  " + node);
            }

            // The WaveRules list is appended as one object, so only its default ToString appears,
            // not the individual rules.
            sb.Append("\n WaveRules: \n  " + WaveRules);

            return sb.ToString();
        }

        public Path Clone()
        {
            var cloneP = new Path();
            for (int i = 0; i < Nodes.Count; i++)
            {
                cloneP.Nodes.Add(Nodes[i].Clone());
            }
            for (int i = 0; i < Lines.Count; i++)
            {
                cloneP.Lines.Add(Lines[i].Clone());
            }

            for (int i = 0; i < WaveRules.Count; i++)
            {
                cloneP.WaveRules.Add(WaveRules[i].Clone());
            }

            return cloneP;
        }
    }
}
