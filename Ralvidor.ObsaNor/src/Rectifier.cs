using Ralvidor.CommonData;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ralvidor.ObsaNor
{
    /// <summary>
    /// Smooths the corrected times of nodes as they arrive and marks key nodes whose
    /// piecewise-linear path stays within SpreadLevel of the smoothed times. Results are written
    /// back into the linked list.
    /// </summary>
    public class Rectifier
    {
        List<TimeNodeEx> ActiveNodesEx;
        TimeCorrectionNodeList<TimeNodeEx> NodeExListLink;

        public int SmoothingLevel { get;private set; } = 10;  
        public double SpreadLevel { get;private set; } = 16;

        int SmoothStartIndexMin;
        
        /// <summary>
        /// Also sets the window used to mark nearby non-mandatory nodes as redundant when a
        /// mandatory key arrives.
        /// </summary>
        int NodeDistanceMillisecondsMin = 1000; // minimal distance between two key nodes taken from current ECG
        
        public Rectifier(TimeCorrectionNodeList<TimeNodeEx> NodeExListLink,int SmoothingLevel, double SpreadLevel, int NodeDistanceMin)
        {
            
            ActiveNodesEx = new List<TimeNodeEx>();
            this.NodeExListLink = NodeExListLink;
            this.SmoothingLevel = SmoothingLevel;
            this.SpreadLevel = SpreadLevel;
            this.NodeDistanceMillisecondsMin = NodeDistanceMin;
            SmoothStartIndexMin = 0;
        }


       


        /// <summary>
        /// The method performs adding an input node to the nodes list. If nodes smoothing is on, the list of nodes is recalculated with smoothed time values.  
        /// 
        /// </summary>
        /// <param name="nodeex">The input node</param>

        public void AddSmoothNode(TimeNodeEx nodeex)
        {

            // A discontinuity stops smoothing from reaching back over the break. Later windows
            // start after this node's own slot.
            if
                (
                (nodeex.Flags & TimeNodeFlags.Discontinuity) != 0
                )
            {
                nodeex.Flags |= TimeNodeFlags.Interruption;
                SmoothStartIndexMin = ActiveNodesEx.Count + 1;
            }
            if
                (
                  ((nodeex.Flags) & TimeNodeFlags.MandatoryKey) != 0
                )
            {
                // Scans backwards and marks non-mandatory nodes closer than the minimum distance
                // as redundant. The scan stops at the first node more than twice the distance
                // away. An interruption on any marked node carries over to the new node.
                for (int i = NodeExListLink.Count - 1; i >= 0; i--)
                {
                    var test_nodeex = NodeExListLink[i];
                    if ((test_nodeex.Flags & TimeNodeFlags.MandatoryKey) == 0)
                    {
                        var spdif = nodeex.ExactTime - test_nodeex.ExactTime;
                        if (spdif.TotalMilliseconds < NodeDistanceMillisecondsMin)
                        {
                            test_nodeex.Flags |= TimeNodeFlags.Redundant;
                            if ((test_nodeex.Flags & TimeNodeFlags.Interruption) != 0)
                                nodeex.Flags |= TimeNodeFlags.Interruption;
                            
                        }
                        else if (spdif.TotalMilliseconds > NodeDistanceMillisecondsMin * 2)
                            break;
                    }
                    
                }
                
            }

            int SmoothStartIndex, SmoothStopIndex, UpdateStartIndex, Passes;  
            Passes = SmoothingLevel;
            NodeExListLink.Add(nodeex);
            // The smoothing works on a clone, so only the writes back below change nodes in the
            // linked list.
            ActiveNodesEx.Add(nodeex.Clone() as TimeNodeEx);
            // The window is 2*SmoothingLevel+1 nodes. For example, a level of 10 with 30 nodes
            // starts at 9, clamped up to the last discontinuity.
            SmoothStartIndex = ActiveNodesEx.Count - (SmoothingLevel * 2 + 1);
                                                                           
            SmoothStopIndex = ActiveNodesEx.Count;
            if (SmoothStartIndex < SmoothStartIndexMin)
                SmoothStartIndex = SmoothStartIndexMin;
            // The pass count is limited by the nodes available and by SmoothingLevel. With 5 nodes
            // and a level of 10, that gives 5 passes over the last 5 nodes.
            var passes = SmoothStopIndex - SmoothStartIndex;
            if (passes < 0)
                return;
            if (passes > Passes)
                passes = Passes;
            SmoothStopIndex = ActiveNodesEx.Count;
            SmoothStartIndex = SmoothStopIndex - passes;

         
            Smooth(ActiveNodesEx, SmoothStartIndex, SmoothStopIndex, TimeKind.Recorded, passes);   // Generate smoothed times, just without key points 
            ExtractKeyPoints(ActiveNodesEx);                       // Extract key points
            // The whole window is copied back only while it still starts at the first node.
            if (SmoothStartIndex == 0)  // updates only events at the current time because the previous event were already updated
            {
                for (int i = SmoothStartIndex; i < SmoothStopIndex; i++)
                {
                    int index = i;


                    var nodeex1 = ActiveNodesEx[index];
                    int index1 = NodeExListLink.GetItemIndex_ForInputTicks(nodeex1.InputTicks);
                    var node = NodeExListLink[index1];
                    node.CorrectedTime = nodeex1.CorrectedTime;
                    if ((nodeex1.Flags & TimeNodeFlags.Key) != 0)
                        node.Flags |= TimeNodeFlags.Key;
                    else
                        node.Flags &= ~TimeNodeFlags.Key;



                }

            }

            // Copies back the last passes+1 nodes, because those are the ones the latest smoothing
            // could have changed.
            UpdateStartIndex = SmoothStopIndex - passes - 1;  // updates only events created between 'passes' samples earlier to the end of Active Node list 
            if (UpdateStartIndex >= 0 && UpdateStartIndex < ActiveNodesEx.Count)
            {
                for (int i = UpdateStartIndex; i < ActiveNodesEx.Count; i++)
                { 
                    var inputnodeex = ActiveNodesEx[i];
                    var input_nodeex_ind = NodeExListLink.GetItemIndex_ForInputTicks(inputnodeex.InputTicks);

                    // This indexes ActiveNodesEx with an index from the linked list, so the two
                    // lists are assumed to stay aligned one-to-one.
                    var nodeex1 = ActiveNodesEx[input_nodeex_ind];
                    int index1 = NodeExListLink.GetItemIndex_ForInputTicks(nodeex1.InputTicks);
                    var node = NodeExListLink[index1];
                    node.CorrectedTime = nodeex1.CorrectedTime;
                    if ((nodeex1.Flags & TimeNodeFlags.Key) != 0)
                        node.Flags |= TimeNodeFlags.Key;
                    else
                        node.Flags &= ~TimeNodeFlags.Key;
                }
                    
            }

        }


        // Smoothing:
        static void Smooth(List<TimeNodeEx> nodes, int StartIndex, int StopIndex, TimeKind TargetTimeKind, int Passes)
        {
            // With no passes, the recorded times are copied into Correction unchanged.
            if (Passes == 0)
            {
                Copy(nodes, StartIndex, StopIndex, TargetTimeKind, TimeKind.Correction);
                return;
            }
            int StartIndex0 = StartIndex, StopIndex0 = StopIndex;
            // Each pass narrows the range by one node at each end. The first pass reads the target
            // kind and later passes read the previous pass's result.
            for (int i = 0; i < Passes; i++)
            {
                TimeKind KindTarget = TimeKind.Correction;
                if (i == 0)
                    KindTarget = TargetTimeKind;                     // the targer kind changes only at first pass. 
                Smooth(nodes, StartIndex0, StopIndex0, KindTarget, TimeKind.TripleMedian);
                Copy(nodes, StartIndex0, StopIndex0, TimeKind.TripleMedian, TimeKind.Correction);  // the semi-target kind times are used as sourse for the next passe
                StartIndex0++; StopIndex0--;                          // the smoothing radius reduces with each pass
            }
        }

        /// <summary>
        /// The method copies the points data between start and stop nodes
        /// </summary>
        /// <param name="nodes">Target and source nodes context</param>
        /// <param name="StartIndex">Start TimeNode index</param>
        /// <param name="StopIndex">Stop TimeNode index</param>
        /// <param name="SourceKind">Source Time Kind</param>
        /// <param name="TargetKind">Target Time Kind</param>

        static void Copy(List<TimeNodeEx> nodes, int StartIndex, int StopIndex, TimeKind SourceKind, TimeKind TargetKind)
        {
            for (int i = StartIndex; i < StopIndex; i++)
                nodes[i].SetTime(nodes[i].GetTime(SourceKind), TargetKind);
        }



        // Static algorithms

        /// <summary>
        /// The method performs smoothing of target times relatively to source times. The start and stop TimeNode must be predefined.
        /// Parameters start and stop must be in the range of target time kind.
        /// </summary>
        /// <param name="nodes">The TimeNode collection which contain the both: the source and target time kind</param>
        /// <param name="StartIndex">The start TimeNode</param>
        /// <param name="StopIndex">The stop TimeNode</param>
        /// <param name="SourceKind">The source time to produce smoothing function</param>
        /// <param name="TargetKind">The target time</param>

        static void Smooth(List<TimeNodeEx> nodes, int StartIndex, int StopIndex, TimeKind SourceKind, TimeKind TargetKind)
        {
            // Each interior node i+1 gets a value computed from its neighbours i and i+2. The
            // first and last nodes of the range are left alone.
            if (SourceKind == TargetKind)
                return;
            for (int i = StartIndex; i < StopIndex - 2; i++)
            {
                double m = LinearSmooth(nodes, i, SourceKind);  // closest 'triple median'
                DateTime end_time = new DateTime((long)m);
                nodes[i + 1].SetTime(end_time, TargetKind);
            }
        }

        
        /// <summary>
        /// The mathod calculates the median value between the time targets of t0 and t2, corresponding of source time kind on scale of source time kind
        /// </summary>
        /// <param name="nodes">The input time nodes</param>
        /// <param name="Index">The index of base (the 'Source') TimeNode</param>
        /// <param name="kind">The 'Source' kind</param>
        /// <returns>Returns the time between nodes on scale of the same source time kind</returns>
        static double LinearSmooth(List<TimeNodeEx> nodes, int Index, TimeKind kind)
        {

            // Returns the mean of node i+1's own time and its time linearly interpolated between i
            // and i+2 by input ticks. For example, with ticks 0, 10, 20 and times 0, 14, 20, the
            // interpolated time is 10 and the result is (10+14)/2=12. Identical input ticks give
            // 0.
            if (nodes[Index + 2].InputTicks - nodes[Index].InputTicks != 0)
            {
                return ((double)(nodes[Index + 1].InputTicks - nodes[Index].InputTicks) * (double)(nodes[Index + 2].GetTime(kind).Ticks - nodes[Index].GetTime(kind).Ticks) / (double)(nodes[Index + 2].InputTicks - nodes[Index].InputTicks) + (double)(nodes[Index].GetTime(kind).Ticks + nodes[Index + 1].GetTime(kind).Ticks)) / 2.0;
            }
            return 0;
        }

       
        /// <summary>
        /// The method finds the key poins marked with the flag true. 
        /// </summary>
        /// <param name="ActiveNodeList">The input list of points to detect key points with</param>
        private void ExtractKeyPoints(List<TimeNodeEx> ActiveNodeList)
        {
            
            // Key flags are rebuilt from scratch on every call, and mandatory keys are always
            // kept.
            for (int i = 0; i < ActiveNodeList.Count; i++)
            {
                if ((ActiveNodeList[i].Flags & TimeNodeFlags.MandatoryKey) == 0)
                {
                    ActiveNodeList[i].Flags &= ~TimeNodeFlags.Key;       // refresh key points except the mandaotry key
                }
            }
            int first_key_index = 0;
             
           
             
                   
            // The spread tolerance is SpreadLevel×10,000 ticks, which is 1 ms per unit. A level of
            // 16 therefore allows 16 ms.
            double freq = this.SpreadLevel * 1e4;
            int start_index = 0;
            // Greedy segmentation: from each key, the segment is extended while every point stays
            // within the tolerance of the chord. The last acceptable end becomes the next key.
            do
            {
                double tk = ActiveNodeList[start_index].RecTicks;
                double ctk = ActiveNodeList[start_index].CorrectedTime.Ticks;
                ActiveNodeList[start_index].Flags |= TimeNodeFlags.Key;
                   // mark start point
                first_key_index = start_index;
                int next_start_index = start_index + 1;
                  // determine the line equation through base points:
                for (int test_index = start_index; test_index < ActiveNodeList.Count; test_index++)
                {
                    double ttk = ActiveNodeList[test_index].RecTicks;
                    double tctk = ActiveNodeList[test_index].CorrectedTime.Ticks;
                    // Points sharing a recorded tick with the base are skipped, because a chord
                    // through them would have no defined slope.
                    if (ttk != tk)   // avoid division by zero: time point must be unique
                    {
                        double m = (tctk - ctk) / (ttk - tk); // line slope
                        bool isFound = false;
                        for (int line_test_ind = start_index; line_test_ind < test_index + 1; line_test_ind++)   // process all points up to last checked key (test_index)
                        {
                            double rektk = ActiveNodeList[line_test_ind].RecTicks;
                            double corektk = ActiveNodeList[line_test_ind].CorrectedTime.Ticks;
                            double spread = Math.Abs((rektk - tk) * m + ctk - corektk);
                            // A chord with no intermediate points is always accepted, so each
                            // segment advances by at least one node.
                            if (spread >= freq && test_index > start_index + 1)  // must be at least one intermediate point inside
                            {
                                isFound = true;
                                break;
                            }
                        }
                        if (isFound)   // line spread exceeds limit 'freq'. Stop checking and start from next base point 'start_index'
                            break;
                        else
                        {
                            if (test_index > next_start_index)
                            {
                                next_start_index = test_index;   // next key point
                            }
                        }


                        
                   }

                }
                start_index = next_start_index;
            } while (start_index < ActiveNodeList.Count);
        }
    }
}
