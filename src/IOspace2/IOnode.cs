/*
 * Routes interleaved stereo sample buffers between nodes registered in IOnodeData. Each frame,
 * Update resolves up to two destinations from index and index2 and adjusts each destination's
 * incoming counts, and those counts set how many ProcessBuffer calls a node waits for before it
 * forwards. On the last expected call, ProcessBuffer registers the node as an output stream when
 * toOutput is set. It then copies the left samples toward the first destination and the right
 * samples toward the second, and hands each copy with the destination's buffer to AddArrays before
 * recursing into that destination.
 */
using Rallenix;
using System.Runtime.InteropServices;
using UnityEngine;

namespace IOspace2
{
    public class IOnode : MonoBehaviour
    {
        [DllImport (Import, EntryPoint = "AddArrays")]
        public static extern void AddArrays(float[] a, float[] b, int length);
        private const string Import = "MyUnityBundle";
        [HideInInspector] public string keyname = "nothing";
        [HideInInspector] public string keyname2 = "nothing";
        public int channelID;
        public int subID;
        [HideInInspector] public string IOnodeStreamName = "";
        public IOnodeModuleType ModuleType;
        [HideInInspector] public string IOname;
        public int index;
        public int index2;
        public int ioIndex;
        /// <summary>
        /// Interleaved stereo: even indices hold left samples and odd indices hold right samples.
        /// Its length bounds every loop below.
        /// </summary>
        [HideInInspector] public float[] bufferStream = new float[BUFSIZE];
        public const int BUFSIZE = 2048;    // the effects' copy buffers match bufferStream
        private float[] sendBufferL = new float[BUFSIZE];
        private float[] sendBufferR = new float[BUFSIZE];
        public bool toOutput;
        public IOnode destinationIOnode;
        private string destinationName;
        public IOnode destinationIOnode2;
        private string destinationName2;
        /// <summary>
        /// Must be 0 or 1. ProcessBuffer writes at i + IOindexL for even i up to 2046, so 0 keeps
        /// left samples in left slots, 1 puts them in right slots, and larger values run past the
        /// end of the array.
        /// </summary>
        public int IOindexL;    // AddArrays
        public int IOindexR;    // AddArrays

        private int _incomingSignalCount;
        private int _incomingSignalCount2;
        /// <summary>
        /// Clamped at 0, so decrementing a count that is already 0 leaves it at 0.
        /// incomingSignalCount counts nodes routing here as their first destination, and
        /// incomingSignalCount2 counts those routing here as their second.
        /// </summary>
        [HideInInspector] public int incomingSignalCount { get{return _incomingSignalCount;} set{if (value < 0) _incomingSignalCount = 0; else _incomingSignalCount = value;}}
        [HideInInspector] public int incomingSignalCount2 { get{return _incomingSignalCount2;} set{if (value < 0) _incomingSignalCount2 = 0; else _incomingSignalCount2 = value;}}
        [HideInInspector] public int ProcessCount;
        public int MaxProcessCount;
        public bool isPowered = false;

        /// <summary>
        /// Nulls both routes so the first Update re-resolves them and increments the destinations'
        /// counts.
        /// </summary>
        public virtual void Start()
        {
            destinationIOnode = null;
            destinationIOnode2 = null;
            IOname = name;
            IOnodeData.SendtoDataBases(this);
        }

        public virtual void ParamInput(IOnodeModuleType mType, ModuleParamType pType, int subID, float value)
        {
            if (mType != this.ModuleType)
                Debug.LogError("Error: Module Types Doesn't Match");
        }

        public bool CheckType(IOnodeModuleType mType)
        {
            if (mType != this.ModuleType)
            {
                Debug.LogError("Error: Module Types Doesn't Match");
                return false;
            }
            return true;
        }

        public virtual void Update()
        {
            keyname = IOnodeData.IOnameArray[index];
            keyname2 = IOnodeData.IOnameArray[index2];

            // A node waits for one ProcessBuffer call per incoming route. A node whose name
            // contains Master forwards on every call.
            if (!gameObject.name.Contains("Master"))
                MaxProcessCount = incomingSignalCount + incomingSignalCount2;
            else
                MaxProcessCount = 1;

            if (index >= 1)
            {
                // Acts only when the target changes: the old destination gives up one count and
                // the new one gains one, so each count matches the routes pointing at that node.
                if (destinationIOnode != IOnodeData.IOnodeDict[keyname])
                {
                    if (destinationIOnode)
                        destinationIOnode.incomingSignalCount -= 1;
                    destinationIOnode = null;

                    destinationIOnode = IOnodeData.IOnodeDict[keyname];
                    destinationName = destinationIOnode.name;
                    destinationIOnode.incomingSignalCount += 1;
                }
            }
            else
            {
                if (destinationIOnode)
                {
                    destinationIOnode.incomingSignalCount -= 1;
                    destinationIOnode = null;
                    destinationName = null;
                }
            }

            if (index2 >= 1)
            {
                if (destinationIOnode2 != IOnodeData.IOnodeDict[keyname2])
                {
                    if (destinationIOnode2)
                        destinationIOnode2.incomingSignalCount2 -= 1;
                    destinationIOnode2 = null;

                    destinationIOnode2 = IOnodeData.IOnodeDict[keyname2];
                    destinationName2 = destinationIOnode2.name;

                    destinationIOnode2.incomingSignalCount2 += 1;
                }
            }
            else
            {
                if (destinationIOnode2)
                {
                    destinationIOnode2.incomingSignalCount2 -= 1;
                    destinationIOnode2 = null;
                    destinationName2 = null;
                }
            }
        }

        public virtual void ClearBufferArray()
        {
            for (int i = 0; i < this.bufferStream.Length; i++)
            {
                this.bufferStream[i] = 0f;
                sendBufferL[i] = 0f;
                sendBufferR[i] = 0f;
            }
        }

        public virtual void ProcessBuffer() 
        {
            // Forwards on the MaxProcessCount-th call and then resets. Example: with two incoming
            // routes MaxProcessCount is 2, the first call raises ProcessCount to 1, and the second
            // call matches 2 - 1 and forwards.
            if(ProcessCount == (MaxProcessCount - 1))
            {
                if(destinationIOnode != null || destinationIOnode2 != null || toOutput == true)
                {
                    if(toOutput)
                    {
                        DeviceComponentArray.BufferStreams[IOnodeStreamName] = this;
                    }

                    if(destinationIOnode != null)
                    {   
                        // Only slots i + IOindexL are written; the other slots keep whatever they
                        // held.
                        for(int i = 0; i < this.bufferStream.Length; i += 2)
                        {
                            sendBufferL[i + IOindexL] = this.bufferStream[i];
                        }
                        AddArrays(destinationIOnode.bufferStream, this.sendBufferL, this.bufferStream.Length);
                        // Recursion drives the graph: the destination counts this call toward its
                        // own MaxProcessCount and forwards only after all its sources have
                        // arrived.
                        destinationIOnode.ProcessBuffer();
                    }

                    if(destinationIOnode2 != null)
                    {
                        for(int i = 0; i < this.bufferStream.Length; i += 2)
                        {
                            // Takes the right samples (odd slots) and places them using IOindexR.
                            sendBufferR[i + IOindexR] = this.bufferStream[i + 1];
                        }
                        AddArrays(destinationIOnode2.bufferStream, this.sendBufferR, this.bufferStream.Length);
                        destinationIOnode2.ProcessBuffer();
                    }
                }
                ProcessCount = 0;
            }
            else
            {
                ProcessCount++;
            }
        }

        /// <summary>
        /// Linear remap of value from the old range to the new one. Example: 50 mapped from 0–100
        /// to -15–15 gives (50 * 30) / 100 - 15 = 0. If OldMin equals OldMax, the float division
        /// yields infinity or NaN instead of throwing.
        /// </summary>
        public float ScaleRange(float value, float OldMin, float OldMax, float NewMin, float NewMax)
        {
            float OldValue = value;
            float OldRange = (OldMax - OldMin);
            float NewRange = (NewMax - NewMin);
            float NewValue = (((OldValue - OldMin) * NewRange) / OldRange) + NewMin;

            return (NewValue);
        }

        /// <summary>
        /// The base version returns an array of two null entries.
        /// </summary>
        public virtual string[] GetParamValue(ModuleParamType paramType, int subID)
        {
            return new string[2];
        }

        public string[] BuildToolTip(string name, string val, string metric = "")
        {
            return new string[3]{name, val, metric};
        }

        /// <summary>
        /// Returns On if either input is non-zero or val is true.
        /// </summary>
        public string Bool2Text(bool val = false, int input = 0)
        {
            if (input != 0 || val == true)
            {
                return "On";
            }
            else
            {
                return "Off";
            }
        }

    }
}
