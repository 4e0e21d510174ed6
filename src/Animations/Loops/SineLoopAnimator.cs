/*
 * A sine wave over level time: amplitude * sin(2π * frequency * elapsed + phase) + verticalShift,
 * where elapsed is measured from construction or from Restart.
 */
using UnityEngine;

namespace Animations.Loops {
	public class SineLoopAnimator
	{
		private readonly float _amplitude;
		private readonly float _freqFactor;
		private readonly float _phaseShiftRadians;
		private readonly float _verticalShift;
		private float _startTime;

		public SineLoopAnimator(float amplitude, float frequencyInHz, float phaseShiftRadians = 0, float verticalShift = 0)
		{
			_amplitude = amplitude;
			_freqFactor = frequencyInHz * Mathf.PI * 2;
			_phaseShiftRadians = phaseShiftRadians;
			_verticalShift = verticalShift;
			Restart();
		}

		public void Restart()
		{
			_startTime = Time.timeSinceLevelLoad;
		}
		
		/// <summary>
		/// currentTime must be on the Time.timeSinceLevelLoad clock. At 0.5 Hz with 0.5 s elapsed,
		/// the argument is π/2 plus the phase.
		/// </summary>
		public float Eval(float currentTime)
		{
			float arg = (currentTime - _startTime) * _freqFactor + _phaseShiftRadians;
			return _amplitude * Mathf.Sin(arg) +_verticalShift;
		}
	}
}
