/*
 * Reads a situation library from XML into the situations list, one PotentialSituation per
 * situation element. ReadXml walks the root and its situations element by hand, lifts each
 * situation out as an XElement and passes it to ReadSituation. ReadSituation deserializes the
 * element with a serializer that is built once and cached in static fields, then fills the
 * translation arrays from the same element. Building that serializer also fills translationFields,
 * so the serializer must be fetched before that list is read. Writing is not supported.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;

/// <summary>
/// Root of a library's situation XML, read by MessageLibrary:
/// &lt;SituationCollection&gt;&lt;situations&gt;&lt;situation name="..."&gt;...&lt;/situation&gt;&lt;/situations&gt;&lt;/SituationCollection&gt;
/// The situations are read with their own serializer, since several nested enums of the schema share a name
/// (RequirementType, CharacterTarget, EffectType) and .NET's XmlSerializer needs a unique XML type name for each,
/// and since .NET's XmlSerializer fails on the List&lt;string&gt;[] translation fields, which are read here instead:
/// one &lt;string&gt; per language (English, Swedish, German), each holding a &lt;string&gt; per version.
/// </summary>
[Serializable]
[XmlRoot("SituationCollection")]
public class SituationCollection : IXmlSerializable
{
	public List<PotentialSituation> situations = new List<PotentialSituation>();

	static XmlSerializer situationSerializer;
	static List<FieldInfo> translationFields;

	static XmlSerializer SituationSerializer
	{
		get
		{
			// Built on first use and then cached; the same pass fills translationFields, so the
			// two are always set together.
			if (situationSerializer == null)
			{
				var overrides = new XmlAttributeOverrides();
				AddTypeName(overrides, typeof(CharacterGetter.CharacterTarget), "CharacterGetterTarget");
				AddTypeName(overrides, typeof(CharacterGetter.RequirementType), "CharacterGetterRequirementType");
				AddTypeName(overrides, typeof(CharacterRequirement.CharacterTarget), "CharacterRequirementTarget");
				AddTypeName(overrides, typeof(CharacterRequirement.RequirementType), "CharacterRequirementType");
				AddTypeName(overrides, typeof(FactionRequirement.RequirementType), "FactionRequirementType");
				AddTypeName(overrides, typeof(PotentialCharacterEffect.CharacterTarget), "CharacterEffectTarget");
				AddTypeName(overrides, typeof(PotentialCharacterEffect.EffectType), "CharacterEffectType");
				AddTypeName(overrides, typeof(PotentialCurrencyEffect.EffectType), "CurrencyEffectType");
				AddTypeName(overrides, typeof(PotentialFactionEffect.EffectType), "FactionEffectType");
				AddTypeName(overrides, typeof(ScreenEffects.EffectType), "ScreenEffectType");

				translationFields = new List<FieldInfo>();
				foreach (FieldInfo translationField in typeof(PotentialSituation).GetFields())
				{
					// Every public field of type List<string>[] is hidden from the serializer
					// here, so its only value comes from the loop in ReadSituation.
					if (translationField.FieldType == typeof(List<string>[]))
					{
						translationFields.Add(translationField);
						overrides.Add(typeof(PotentialSituation), translationField.Name, new XmlAttributes { XmlIgnore = true });
					}
				}
				// The root name situation and the empty default namespace match the bare situation
				// elements that ReadXml hands over.
				situationSerializer = new XmlSerializer(typeof(PotentialSituation), overrides, null, new XmlRootAttribute("situation"), string.Empty);
			}
			return situationSerializer;
		}
	}

	static void AddTypeName(XmlAttributeOverrides overrides, Type type, string name)
	{
		overrides.Add(type, new XmlAttributes { XmlType = new XmlTypeAttribute(name) });
	}

	public XmlSchema GetSchema()
	{
		return null;
	}

	public void ReadXml(XmlReader reader)
	{
		// Clearing first means a reused collection holds only the situations of the last document
		// read.
		situations.Clear();
		// An empty root gives an empty list, and the reader is moved past it so the caller can go
		// on reading.
		if (reader.IsEmptyElement)
		{
			reader.Read();
			return;
		}

		reader.ReadStartElement();
		reader.MoveToContent();
		while (reader.NodeType == XmlNodeType.Element)
		{
			// Any other child, and an empty situations element, falls to Skip and is passed over
			// whole.
			if (reader.Name == "situations" && !reader.IsEmptyElement)
			{
				reader.ReadStartElement();
				reader.MoveToContent();
				while (reader.NodeType == XmlNodeType.Element)
				{
					// XNode.ReadFrom consumes the whole situation element and leaves the reader
					// after it, so MoveToContent lands on the next situation or on the closing
					// situations tag.
					situations.Add(ReadSituation((XElement)XNode.ReadFrom(reader)));
					reader.MoveToContent();
				}
				reader.ReadEndElement();
			}
			else
			{
				reader.Skip();
			}
			reader.MoveToContent();
		}
		reader.ReadEndElement();
	}

	static PotentialSituation ReadSituation(XElement element)
	{
		// This call has to come before the loop, because the first fetch of SituationSerializer is
		// what fills translationFields.
		var situation = (PotentialSituation)SituationSerializer.Deserialize(element.CreateReader());
		foreach (FieldInfo field in translationFields)
		{
			// Each translation field needs an XmlArray attribute, whose ElementName names the
			// child element that holds its strings.
			XElement arrayElement = element.Element(((XmlArrayAttribute)field.GetCustomAttribute(typeof(XmlArrayAttribute))).ElementName);
			if (arrayElement == null)
			{
				// With no such element, the field keeps whatever value a new PotentialSituation
				// gives it.
				continue;
			}

			var translations = new List<List<string>>();
			// Only order counts, not element names: each child is one language and each grandchild
			// one version, so two languages of three versions each become an array of 2 lists of 3
			// strings.
			foreach (XElement languageElement in arrayElement.Elements())
			{
				var strings = new List<string>();
				foreach (XElement stringElement in languageElement.Elements())
				{
					// Value joins all text inside the element, so any nested markup is flattened
					// to plain text.
					strings.Add(stringElement.Value);
				}
				translations.Add(strings);
			}
			field.SetValue(situation, translations.ToArray());
		}
		return situation;
	}

	// Situations are only read.
	public void WriteXml(XmlWriter writer)
	{
		throw new NotSupportedException();
	}
}
