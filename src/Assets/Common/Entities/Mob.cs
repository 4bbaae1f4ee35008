/*
 * Holds a mob's name and type as XML elements; the parameterless constructor XmlSerializer needs
 * defaults them to "Pet" and Green.
 */
using System.Xml.Serialization;

namespace Assets.Common.Entities
{
  public class Mob
  {
    public Mob(string name, MobTypes type)
    {
      this.Name = name;
      this.Type = type;
    }

    public Mob() : this("Pet", MobTypes.Green) { }

    [XmlElement("Name")]
    public string Name;

    [XmlElement("Type")]
    public MobTypes Type;
  }
}
