/*
 * Adds reverb inside Unity's OnAudioFilterRead callback. Each of two outputs, left and right, runs
 * the block through eight parallel comb filters and then four all-pass filters in series, with
 * different delay lengths per side. The comb filters sum their delayed, low-pass-damped feedback
 * into a cleared output buffer, the all-pass stages diffuse that sum in place, and a final
 * cross-mix blends the two sides using wet1 and wet2. Room size, damping, wet level and width are
 * set through scaled properties that call Update, which recomputes the mix weights and pushes
 * feedback and damping into every comb filter. Awake must build the filters before any property is
 * set, because Update iterates them.
 */
using System;
using UnityEngine;

//I condesed lots stuff here, it could be minified further. No real need.
public class Freeverb : MonoBehaviour {

	 private float[] outputL;
	 private float[] outputR;
    
    /// <summary>
    /// Only the left result is copied back into data. Process expects data to be as long as the
    /// output buffers, so they follow the block's length.
    /// </summary>
    private void OnAudioFilterRead(float[] data,int channels)
    {
        //Gets mono input replaces with modified mono
        if (outputL.Length != data.Length) { outputL = new float[data.Length]; outputR = new float[data.Length]; }
        for (int i = 0; i < data.Length; i++) data[i] *= fixedGain;
        Process(data, outputL, outputR);
        Array.Copy(outputL, data, Math.Min(outputL.Length, data.Length));
    }
     
    private void Awake()
    {
        //I assume this is to mono left/right output, this happens with stereo signals.
        outputL = new float[1024*2];
        outputR = new float[1024*2];

        // Delay lengths are scaled to a fixed 48000 Hz. For example, 1116 becomes round(48000 /
        // 44100 * 1116) = round(1214.7) = 1215 samples.
        var sps = 48000; //Sample Rate
        cfsL = new [] { 
            new CombFilter( ScaleTuning( sps, cfTuningL1)),
            new CombFilter( ScaleTuning( sps, cfTuningL2)),
            new CombFilter( ScaleTuning( sps, cfTuningL3)),
            new CombFilter( ScaleTuning( sps, cfTuningL4)),
            new CombFilter( ScaleTuning( sps, cfTuningL5)),
            new CombFilter( ScaleTuning( sps, cfTuningL6)),
            new CombFilter( ScaleTuning( sps, cfTuningL7)),
            new CombFilter( ScaleTuning( sps, cfTuningL8))
        };
        cfsR = new [] { 
            new CombFilter( ScaleTuning( sps, cfTuningR1)),
            new CombFilter( ScaleTuning( sps, cfTuningR2)),
            new CombFilter( ScaleTuning( sps, cfTuningR3)),
            new CombFilter( ScaleTuning( sps, cfTuningR4)),
            new CombFilter( ScaleTuning( sps, cfTuningR5)),
            new CombFilter( ScaleTuning( sps, cfTuningR6)),
            new CombFilter( ScaleTuning( sps, cfTuningR7)),
            new CombFilter( ScaleTuning( sps, cfTuningR8))
        };
        
        apfsL = new [] {
            new AllPassFilter( ScaleTuning( sps, apfTuningL1)),
            new AllPassFilter( ScaleTuning( sps, apfTuningL2)),
            new AllPassFilter( ScaleTuning( sps, apfTuningL3)),
            new AllPassFilter( ScaleTuning( sps, apfTuningL4))
        };

        apfsR = new [] {
            new AllPassFilter( ScaleTuning( sps, apfTuningR1)),
            new AllPassFilter( ScaleTuning( sps, apfTuningR2)),
            new AllPassFilter( ScaleTuning( sps, apfTuningR3)),
            new AllPassFilter( ScaleTuning( sps, apfTuningR4))
        };

        // All-pass feedback is fixed at 0.5, and Update never changes it, unlike the comb
        // settings.
        foreach(var filter in apfsL)
            filter.Feedback = 0.5f;
        foreach(var filter in apfsR)
            filter.Feedback = 0.5f;

        // default settings roomsize = 0.5f , damp = 0.5f, wet = 0.33f, width = 1.0f;
        Wet = initialWet;
        RoomSize = initialRoom;
        Damp = initialDamp;
        Width = initialWidth;
    }

    /// <summary>
    /// The result is a delay-line length and must be at least 1, because a zero-length line lets
    /// the filter Process loops run without advancing.
    /// </summary>
    private int ScaleTuning( int sampleRate, int tuning )
    {
        return (int)Math.Round((double)sampleRate / 44100 * tuning);
    }

    /// <summary>
    /// input, outputLeft and outputRight must be the same length: the comb filters read input at
    /// every output index, and the mix loop indexes the outputs by input.Length. The outputs are
    /// cleared because the comb filters add into them.
    /// </summary>
    public void Process(float[] input, float[] outputLeft, float[] outputRight)
    {
        //Clears out remnants of previous numbers. good procedure
        Array.Clear(outputLeft,          0, outputLeft.Length);
        Array.Clear(outputRight,          0, outputRight.Length);

        // The eight combs run in parallel on the same input and their outputs are summed. The
        // all-pass filters then run one after another on that sum in place.
        foreach( var cf in cfsL )
            cf.Process( input, outputLeft );

        foreach( var apf in apfsL )
            apf.Process( outputLeft );

        foreach(var cf in cfsR)
            cf.Process(input, outputRight);

        foreach( var apf in apfsR )
            apf.Process(outputRight );
        
        // The cross-mix is skipped when it would change nothing. With width 1, wet1 equals wet and
        // wet2 is 0, so at wet 1 both tests fail and the outputs stay as summed.
        if( (1f-wet1) > 1e-3 || wet2 > 1e-3 )
            for( var i = 0; i < input.Length; i++ )
            {
                var left = outputLeft[i];
                var right = outputRight[i];
                // Width 0 makes wet1 and wet2 both wet / 2, so each side becomes the average of
                // the two times wet. Width 1 keeps the sides separate, each scaled by wet.
                outputLeft[i] = left*wet1 + right*wet2;
                outputRight[i] = right*wet1+ left*wet2;
            }
    }

    /// <summary>
    /// Clears every delay line and comb low-pass memory to silence the tail. Read and write
    /// positions are kept.
    /// </summary>
    public void Mute()
    {
        foreach(var cf in cfsL)
            cf.Mute();
        foreach(var cf in cfsR)
            cf.Mute();
        foreach(var apf in apfsL)
            apf.Mute();
        foreach(var apf in apfsR)
            apf.Mute();
    }

     private const float fixedGain = 0.015f;

     /// <summary>
     /// Controls are stored scaled: the public properties multiply on set and divide on get. So
     /// RoomSize 0.5 is stored as roomSize 0.84 and reads back as 0.5.
     /// </summary>
     private const float scaleWet = 3f;
     private const float scaleDamp = 0.4f;
     private const float scaleRoom = 0.28f;
     private const float offsetRoom = 0.7f;

     private const float initialRoom = 0.5f;
     private const float initialDamp = 0.5f;
     private const float initialWet = 1 / scaleWet;
     private const float initialWidth = 1.0f;

     /// <summary>
     /// Each right-side tuning below equals its left partner plus this value, for example 1116 and
     /// 1139.
     /// </summary>
     private const int stereoSpread = 23;

     // These values assume 44.1KHz sample rate
     // they will probably be OK for 48KHz sample rate
     // but would need scaling for 96KHz (or other) sample rates.
     // The values were obtained by listening tests.
     private const int cfTuningL1 = 1116;
     private const int cfTuningR1 = 1139;
     private const int cfTuningL2 = 1188;
     private const int cfTuningR2 = 1211;
     private const int cfTuningL3 = 1277;
     private const int cfTuningR3 = 1300;
     private const int cfTuningL4 = 1356;
     private const int cfTuningR4 = 1379;
     private const int cfTuningL5 = 1422;
     private const int cfTuningR5 = 1445;
     private const int cfTuningL6 = 1491;
     private const int cfTuningR6 = 1514;
     private const int cfTuningL7 = 1557;
     private const int cfTuningR7 = 1580;
     private const int cfTuningL8 = 1617;
     private const int cfTuningR8 = 1640;
     private const int apfTuningL1 = 556;
     private const int apfTuningR1 = 579;
     private const int apfTuningL2 = 441;
     private const int apfTuningR2 = 464;
     private const int apfTuningL3 = 341;
     private const int apfTuningR3 = 364;
     private const int apfTuningL4 = 225;
     private const int apfTuningR4 = 248;

     private CombFilter[] cfsL;
     private CombFilter[] cfsR;
     private AllPassFilter[] apfsL;
     private AllPassFilter[] apfsR;

     public float gain;
     public float roomSize, roomSize1;
     public float damp, damp1;
     /// <summary>
     /// wet1 and wet2 are derived in Update from wet and width, so writing them directly lasts only
     /// until Update next runs.
     /// </summary>
     public float wet, wet1, wet2;
     public float width;

     /// <summary>
     /// Unity also calls a public Update on a MonoBehaviour once per frame, so direct writes to the
     /// public wet, width, roomSize or damp fields reach the filters by the next frame. Comb
     /// feedback is roomSize, which spans 0.7 to 0.98 over the 0 to 1 RoomSize range.
     /// </summary>
     public void Update( )
     {
         wet1 = (wet * (width / 2 + 0.5f));
         wet2 = (wet * ((1.0f - width) / 2));

         roomSize1 = roomSize;
         damp1 = damp;

         foreach(var comb in cfsL) {
             comb.Feedback = roomSize1;
             comb.Damp = damp1;
         }

         foreach(var comb in cfsR) {
             comb.Feedback = roomSize1;
             comb.Damp = damp1;
         }
     }

     public float InputGain { get { return gain; } }
     public float RoomSize {
         get { return (roomSize - offsetRoom) / scaleRoom; }
         set { 
             roomSize = value * scaleRoom + offsetRoom;
             Update();
         }
     }
     public float Damp {
         get { return damp / scaleDamp; }
         set { 
             damp = value * scaleDamp;
             Update();
         }
     }
     public float Wet {
         get { return wet / scaleWet; }
         set {
             wet = value * scaleWet;
             Update();
         }
     }
     public float Width {
         get { return width; }
         set {
             width = value;
             Update();
         }
     }

     /// <summary>
     /// Delay line whose delayed output is added to the output block and fed back through a
     /// one-pole low-pass, so a higher Damp removes more high end from each repeat.
     /// </summary>
     internal class CombFilter {

         private readonly float[] buffer;
         private int bufferIndex;
         private float filterStore;
         private float feedback;
         private float damp1;
         private float damp2;

         public CombFilter( int bufferSize ) {
             buffer = new float[bufferSize];
             bufferIndex = 0;
             filterStore = 0;
             feedback = 0;
             damp1 = 0;
             damp2 = 0;
         }

         public void Mute()
         {
             Array.Clear(this.buffer, 0, this.buffer.Length);
             filterStore = 0;
         }

         /// <summary>
         /// Works in chunks that end at the block end or the delay-line end, whichever comes first,
         /// so the inner loop never wraps. With a 1215-sample line at position 1000 and a 2048
         /// block, the chunks are 215, 1215 and 618 samples.
         /// </summary>
         public  void Process( float[] inputBlock, float[] outputBlock )
         {
             int blockIndex = 0;
           
             while(blockIndex < outputBlock.Length)
             {
                 //Start all over I assume
                 if (bufferIndex == buffer.Length)
                 {
                     bufferIndex = 0;
                 }

                //"How much buffer you have (Bi), and how much of the block is left (b)"
                 int bufferRemaining = buffer.Length - bufferIndex;
                 int blockRemaining = outputBlock.Length - blockIndex;

                //Something like the old split processing frame rate to sample rate... "maximum items to be processed in this loop"
                 int maximumItems = Math.Min( bufferRemaining, blockRemaining );
                     
                 //Again this would be a finite mono system, same as Biquad high/low shelf
                 for( var j = 0; j < maximumItems; j++ )
                 {
                     var blockPlusIndex = blockIndex + j;
                     var bufferPlusIndex = bufferIndex + j;

                     var input = inputBlock[blockPlusIndex];
                     var output = buffer[bufferPlusIndex];

                     //underflow guards
                     if( Mathf.Abs( output ) < 1E-6f )
                         output = 0;

                     //1-pole low pass filter
                     //obv values are initialized above as 'dampValue' or whatever scales it multiplied... im guessing weighting the absolute of the feedback reciepts?
                     filterStore = output * damp2 + filterStore * damp1;

                     //underflow guard
                     if( Mathf.Abs( filterStore ) < 1E-6f )
                         filterStore = 0;

                     //In, Out & underflow
                     buffer[bufferPlusIndex] = input + filterStore * feedback;

                     // Adds rather than assigns, so all eight combs sum into the cleared output
                     // block.
                     outputBlock[blockPlusIndex] += output;
                 }
                 // The position carries over between calls, so the delay continues across audio
                 // blocks.
                 bufferIndex += maximumItems;
                 blockIndex += maximumItems;
             }
         }

         public float Feedback {
             get { return feedback; }
             set { feedback = value; }
         }
         /// <summary>
         /// damp1 weights the previous filter state and damp2 = 1 - damp1 weights the delayed
         /// sample. Damp 0.2 gives 0.8 * delayed + 0.2 * previous.
         /// </summary>
         public float Damp {
             get { return damp1; }
             set {
                 damp1 = value;
                 damp2 = 1 - value;
             }
         }
     }

     /// <summary>
     /// Diffuses the block in place: each sample becomes the delayed sample minus the input, and
     /// the line stores the input plus the delayed sample times Feedback.
     /// </summary>
     internal sealed class AllPassFilter {

         private readonly float[] buffer;
         private int bufferIndex;
         private float feedback;

         public AllPassFilter( int bufferSize ) {
             buffer = new float[bufferSize];
             bufferIndex = 0;
             feedback = 0;
         }

         public void Mute()
         {
             Array.Clear(this.buffer, 0, this.buffer.Length);
         }

         public void Process( float[] block)
         {
             var blockIndex = 0;

             while(blockIndex < block.Length)
             {
                 
                 //Reset to 0
                 if (bufferIndex == buffer.Length)
                 {
                     bufferIndex = 0;
                 }

                //How much is left in the buffer compared to block size
                 int bufferRemaining = buffer.Length - bufferIndex;
                 int blockRemaining = block.Length - blockIndex;

                //Take the lowest as alternative loop
                 int maximumItems = Math.Min(bufferRemaining, blockRemaining);

                 //Compare processed to buffered
                 for(var j = 0; j < maximumItems; j++)
                 {
                    //What would this be? A brute force calc on a mono delay? That's what it looks like
                     var blockPlusIndex = blockIndex + j;
                     var bufferPlusIndex = bufferIndex + j;

                     var input = block[blockPlusIndex];
                     var output = buffer[bufferPlusIndex];
                     
                     if( Mathf.Abs( output ) < 1E-06f )
                         output = 0;

                     block[blockPlusIndex] = output - input;
                     buffer[bufferPlusIndex] = input + output*feedback;
                 }
                 bufferIndex += maximumItems;
                 blockIndex += maximumItems;
             }
         }

         public float Feedback {
             get { return feedback; }
             set { feedback = value; }
         }

     }
}
