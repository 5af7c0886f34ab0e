/*
 * The shared registry of audio nodes. IOnodeDict maps a key to its node, and IOnameArray lists the
 * keys by routing index, with index 0 standing for no route. DynAudioManager fills both with every
 * node's ContainsChannelName key; the nodes also register themselves under their IOname. The mix,
 * record and solo buses are kept by name for the senders that add into them directly.
 */
using System;
using System.Collections.Generic;

namespace IOspace2
{
    public static class IOnodeData
    {
        /// <summary>
        /// A plain dictionary: looking up a key that was never registered throws.
        /// </summary>
        public static Dictionary<string, IOnode> IOnodeDict = new Dictionary<string, IOnode>();
        /// <summary>
        /// Index 0 is "None"; a node's index and index2 pick its destinations from here.
        /// </summary>
        public static string[] IOnameArray = new string[] { "None" };
        public static GroupAudioClass MixBus, RecBus, SoloBus;

        public static void SendtoDataBases(IOnode node)
        {
            IOnodeDict[node.IOname] = node;

            GroupAudioClass group = node as GroupAudioClass;
            if (group == null) return;
            if (node.name == "MixBus") MixBus = group;
            if (node.name == "RecBus") RecBus = group;
            if (node.name == "SoloBus") SoloBus = group;
        }

        /// <summary>
        /// The key every lookup uses, e.g. "InputGain 3" or "AudioSource-1 0". It reads only the
        /// object's name and channelID, so it holds before the node's Start has run.
        /// </summary>
        public static string ContainsChannelName(IOnode node)
        {
            return node.name + " " + node.channelID;
        }

        /// <summary>
        /// The node's position in IOnameArray; 0 ("None") when it is not listed.
        /// </summary>
        public static int GetIOindex(IOnode node)
        {
            return Math.Max(0, Array.IndexOf(IOnameArray, ContainsChannelName(node)));
        }
    }
}
