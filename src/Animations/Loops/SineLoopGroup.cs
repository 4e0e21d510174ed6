/*
 * Sums several sine waves into one irregular oscillation, built from explicit lists, random ranges
 * or comma-separated strings. Every wave is read at one shared time per Eval, and none has a
 * vertical shift.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Animations.Loops {
	public class SineLoopGroup
	{
		private List<SineLoopAnimator> _individualLoops = new List<SineLoopAnimator>();

		public SineLoopGroup(List<float> amplitudes,
			List<float> frequencies, List<float> phaseShifts) 
		{
			// The length of amplitudes sets the wave count, and the other two lists need at least
			// as many entries or indexing throws.
			for (int i = 0; i < amplitudes.Count; i++) {
				_individualLoops.Add(new SineLoopAnimator(amplitudes[i], frequencies[i], phaseShifts[i]));
			}
		}
		public float Eval() {
			float currentTime = Time.timeSinceLevelLoad;
			float sum = 0;
			for (int i = 0; i < _individualLoops.Count; i++) {
				sum += _individualLoops[i].Eval(currentTime);
			}

			return sum;
		}
		
		
		public static SineLoopGroup CreateRandomGroup(int loopsMin, int loopsMax,
			float amplitudeMin, float amplitudeMax, 
			float frequencyMin, float frequencyMax) {

			// The int overload of Random.Range excludes its upper bound, hence the + 1 so that
			// loopsMax itself can be drawn.
			int loopsCount = Random.Range(loopsMin, loopsMax + 1);
			var amplitudes = new List<float>();
			var frequencies = new List<float>();
			var phaseShifts = new List<float>();
			
			for (int i = 0; i < loopsCount; i++) {
				amplitudes.Add(Random.Range(amplitudeMin, amplitudeMax));
				frequencies.Add(Random.Range(frequencyMin, frequencyMax));
				// A random phase in [0, 2π] keeps the waves from all starting at zero together.
				phaseShifts.Add(Random.Range(0, 2 * Mathf.PI));
			}

			var group = new SineLoopGroup(amplitudes, frequencies, phaseShifts);
			return group;
		}
		
		/// <summary>
		/// Each argument is a comma-separated list of floats with the same number of entries, read
		/// with a point as the decimal separator whatever the current culture.
		/// </summary>
		public static SineLoopGroup ParseFromStrings(string amplitudes, string frequencies, string phases) {
			string[] amplitudesArray = amplitudes.Split(',');
			string[] frequenciesArray = frequencies.Split(',');
			string[] phasesArray = phases.Split(',');
			var floatAmplitudesArray = new List<float>();
			var floatFrequenciesArray = new List<float>();
			var floatPhasesArray = new List<float>();
			// As in the constructor, the amplitude string sets the count. For example, "1,0.5",
			// "2,3" and "0,1.57" yield two waves. A shorter frequency or phase list throws, as
			// does any entry that float.Parse rejects.
			for (int i = 0; i < amplitudesArray.Length; i++) {
				floatAmplitudesArray.Add(float.Parse(amplitudesArray[i], CultureInfo.InvariantCulture));
				floatFrequenciesArray.Add(float.Parse(frequenciesArray[i], CultureInfo.InvariantCulture));
				floatPhasesArray.Add(float.Parse(phasesArray[i], CultureInfo.InvariantCulture));
			}
			
			var group = new SineLoopGroup(floatAmplitudesArray, floatFrequenciesArray, floatPhasesArray);
			return group;
		}
	}
}
