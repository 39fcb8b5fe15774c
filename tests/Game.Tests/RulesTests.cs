/*
 * Four checks of game-side helpers. Unlock expressions are evaluated against an UnlockManager and
 * PlayerPrefs, and the same expressions are written out and read back through the
 * dictionary-backed writer and reader below. The JSON wrapper fills private members, and
 * AudioProperties saves the music volume to PlayerPrefs and passes it to a playing AudioManager.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
    public class RulesTests : TestBase
    {
        // Reader and writer the caller of the expressions hands in: a flat dictionary of properties.
        class DictWriter : IDataWriter
        {
            /// <summary>
            /// Every WriteProperty overload writes to this one dictionary, so a second write under
            /// a name replaces the first. The getter overload stores the string the getter returns
            /// at write time.
            /// </summary>
            public readonly Dictionary<string, object> Values = new Dictionary<string, object>();
            public void WriteProperty(string name, string value) { Values[name] = value; }
            public void WriteProperty(string name, bool value) { Values[name] = value; }
            public void WriteProperty(string name, int value) { Values[name] = value; }
            public void WriteProperty(string name, DateTime value) { Values[name] = value; }
            public void WriteProperty(string name, Func<string> getter) { Values[name] = getter(); }
        }

        class DictReader : IDataReader
        {
            readonly Dictionary<string, object> values;
            public DictReader(Dictionary<string, object> v) { values = v; }
            /// <summary>
            /// A name missing from the dictionary leaves the ref value untouched, so deserialized
            /// fields keep whatever they held. A stored value of another type makes the unboxing
            /// cast throw InvalidCastException.
            /// </summary>
            void Read<T>(string name, ref T value) { if (values.TryGetValue(name, out var v)) value = (T)v; }
            public void ReadProperty(string name, ref string value) { Read(name, ref value); }
            public void ReadProperty(string name, ref bool value) { Read(name, ref value); }
            public void ReadProperty(string name, ref int value) { Read(name, ref value); }
            public void ReadProperty(string name, ref DateTime value) { Read(name, ref value); }
            public void ReadProperty(string name, Action<string> setter) { if (values.TryGetValue(name, out var v)) setter((string)v); }
        }

        [Fact]
        public void UnlockExpressionsEvaluateAgainstStoredValues()
        {
            var m = new UnlockManager();
            Assert.True(new SetBool { Key = "b", Value = true }.Evaluate(m));
            Assert.True(new CheckBool { Key = "b" }.Evaluate(m));
            Assert.False(new CheckBool { Key = "b", Invert = true }.Evaluate(m));

            // With Increment false, the value 4 is stored. The next SetInt, given only a Key, adds
            // to it, and the assert shows 4 becoming 5.
            new SetInt { Key = "n", Increment = false, Value = 4 }.Evaluate(m);
            new SetInt { Key = "n" }.Evaluate(m);
            Assert.Equal(5, m.GetInt32("n"));
            Assert.True(new CheckInt { Key = "n", Value = 3, Operator = ExpressionOp.Greater }.Evaluate(m));
            Assert.False(new CheckInt { Key = "n", Value = 3, Operator = ExpressionOp.Less }.Evaluate(m));
            Assert.True(new CheckInt { Key = "n", Value = 5, Operator = ExpressionOp.Equal }.Evaluate(m));

            // A key that was never stored passes a CheckString with no Value but fails
            // CheckKeyHasValue.
            Assert.True(new CheckString { Key = "missing" }.Evaluate(m));
            Assert.False(new CheckKeyHasValue { Key = "missing" }.Evaluate(m));
            // The string is written straight to PlayerPrefs, and the manager's string and
            // has-value checks still see it.
            PlayerPrefs.SetString("s", "x");
            Assert.True(new CheckString { Key = "s", Value = "x" }.Evaluate(m));
            Assert.True(new CheckKeyHasValue { Key = "s" }.Evaluate(m));

            var today = DateTime.Now.Date;
            // Midnight today passes the default check while an hour later fails, so the time of
            // day in Date counts in the comparison. Greater passes for tomorrow.
            Assert.True(new CheckDate { Date = today }.Evaluate(m));
            Assert.False(new CheckDate { Date = today.AddHours(1) }.Evaluate(m));
            Assert.True(new CheckDate { Date = today.AddDays(1), Operator = ExpressionOp.Greater }.Evaluate(m));
            Assert.True(new CheckDateRange { StartDate = today.AddDays(-1), EndDate = today.AddDays(1) }.Evaluate(m));
            Assert.False(new CheckDateRange { StartDate = today, EndDate = today }.Evaluate(m));
            Assert.True(new CheckAppVersion { Invert = true }.Evaluate(m));
            Assert.True(NullExpression.Instance.Evaluate(m));
        }

        [Fact]
        public void ExpressionsRoundTripThroughReaderAndWriter()
        {
            var date = new DateTime(2026, 1, 2);
            var w = new DictWriter();
            new CheckInt { Key = "k", Value = 7, Operator = ExpressionOp.Less, Invert = true }.Serialize(w);
            Assert.Equal("Less", w.Values["Operator"]);
            var back = new CheckInt();
            back.Deserialize(new DictReader(w.Values));
            Assert.Equal(("k", 7, ExpressionOp.Less, true), (back.Key, back.Value, back.Operator, back.Invert));

            w = new DictWriter();
            new CheckDate { Date = date, Operator = ExpressionOp.Equal }.Serialize(w);
            // Equal is written as the text Equals, unlike Less, which keeps its enum name. Reading
            // the name Equal back therefore throws, as the last assert shows.
            Assert.Equal("Equals", w.Values["Operator"]);
            var d = new CheckDate { Operator = ExpressionOp.Greater };
            d.Deserialize(new DictReader(w.Values));
            Assert.Equal((date, ExpressionOp.Equal), (d.Date, d.Operator));

            w = new DictWriter();
            new SetInt { Key = "c", Increment = false, Value = 2 }.Serialize(w);
            var s = new SetInt();
            s.Deserialize(new DictReader(w.Values));
            Assert.Equal(("c", false, 2), (s.Key, s.Increment, s.Value));

            // data without Increment counts up; an unknown operator name fails
            var fresh = new SetInt();
            fresh.Deserialize(new DictReader(new Dictionary<string, object> { ["Value"] = 9 }));
            Assert.True(fresh.Increment);
            Assert.Throws<ArgumentOutOfRangeException>(() =>
                new CheckInt().Deserialize(new DictReader(new Dictionary<string, object> { ["Operator"] = "Equal" })));
        }

        class Hidden
        {
            /// <summary>
            /// A private field and a private settable property with defaults; they only change if
            /// the wrapper fills non-public members.
            /// </summary>
            private int count = 1;
            private string Name { get; set; } = "default";
            public int Count => count;
            public string GetName() => Name;
        }

        [Fact]
        public void JsonHelperFillsPrivateMembersAndSkipsNulls()
        {
            // The private count takes 5 while the null for Name is skipped, so the default
            // survives. A real string does replace it.
            var h = JsonConvertWrapper.DeserializeObject<Hidden>("{\"count\": 5, \"Name\": null}");
            Assert.Equal(5, h.Count);
            Assert.Equal("default", h.GetName());
            Assert.Equal("x", JsonConvertWrapper.DeserializeObject<Hidden>("{\"Name\": \"x\"}").GetName());
            // Count is a get-only property over the field; the extra Count entry next to count
            // leaves 7 and does not throw.
            Assert.Equal(7, JsonConvertWrapper.DeserializeObject<Hidden>("{\"count\": 7, \"Count\": 7}").Count);
        }

        [Fact]
        public void AudioVolumeIsSavedAnnouncedOnceAndLoadedOnAwake()
        {
            // The saved volume is set before the singleton is asked for, and the assert expects
            // the instance to carry 0.25.
            PlayerPrefs.SetFloat("VolumeMusic", 0.25f);
            var audio = AudioProperties.Instance;
            Assert.Equal(0.25f, audio.MusicVolume);
            var music = new GameObject("Audio").AddComponent<AudioManager>();
            music.PlayBackgroundSound(H.Clip(1), 0.5f);
            // The 0.5 passed to PlayBackgroundSound is not the source's final volume: after 0.6
            // seconds of play it sits at the saved 0.25.
            Player.Run(0.6f);
            var source = music.GetComponent<AudioSource>();
            Assert.Equal(0.25f, source.volume);
            var heard = new List<float>();
            audio.MusicVolumeChanged += heard.Add;
            // Setting the same value twice raises MusicVolumeChanged only once, and the new value
            // reaches both the playing source and PlayerPrefs.
            audio.MusicVolume = 0.5f;
            audio.MusicVolume = 0.5f;
            Assert.Equal(new[] { 0.5f }, heard);
            Assert.Equal(0.5f, source.volume);
            Assert.Equal(0.5f, PlayerPrefs.GetFloat("VolumeMusic"));
        }
    }
}
