/*
 * Turns a sequence of path lines into evenly spaced footstep records. GetFootstepsPath keeps one
 * running distance across all lines, places a step every DeltaPerStep units and samples its
 * coordinates with GetCoorFoot. Each Footstep stores its position, the line's direction, a
 * rotation about Z derived from that direction, and the distance at which it lies;
 * ShowBlinkPathFrom matches start points against that distance.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Класс генерирует данные по позиции для следов
/// </summary>
public static class FootstepsPathCreator
{
    public const int DeltaPerStep = 45;

    public struct Footstep
    {
        private readonly Vector2 _direction;
        private readonly Vector2 _position;
        private readonly Quaternion _quaternion;
        private readonly float _currentStep;

        public Footstep(Vector2 position, Vector2 direction, float currentStep)
        {
            _direction = direction;
            _position = position;
            _currentStep = currentStep;
            // Atan2 gives the heading in radians: a direction of (0, 1) yields 90 degrees, so the
            // step turns a quarter turn about Z.
            float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
            _quaternion = Quaternion.Euler(new Vector3(0, 0, angle));
        }

        public Vector2 Direction
        {
            get { return _direction; }
        }

        public float X
        {
            get { return _position.x;}
        }

        public float Y
        {
            get { return _position.y; }
        }


        public override string ToString()
        {
            return string.Format("X: {0}, Y: {1}, Rotation: {2}", X, Y, Quaternion);
        }

        public Quaternion Quaternion
        {
            get { return _quaternion; }
        }

        public Vector3 Position
        {
            // The stored Vector2 converts to a Vector3 with z = 0.
            get { return _position; }
        }

        public float PositionInPath
        {
            get { return _currentStep; }
        }
    }

    /// <summary>
    /// Генерирует координаты, позиции и направления для следов, в зависимости от траектории пути
    /// </summary>
    /// <returns>Данные по каждому следу</returns>
    public static IEnumerable<Footstep> GetFootstepsPath(IEnumerable<LineSimple> lineSimples)
    {
        var currentStep = 0f;
        var footstepData = new List<Footstep>();

        foreach (var lineSimple in lineSimples)
        {
            // The cast applies to the length before the integer division, so a 100-unit line gives
            // 100 / 45 = 2. The loop below runs while stepCount is 0 or more, so it places at most
            // three steps, at 0, 45 and 90.
            var stepCount = (int) (lineSimple.FinishPosition - lineSimple.StartPosition)/DeltaPerStep;
            var direction = lineSimple.Direction;

            // The distance only ever jumps forward to a line's start. If the previous line's steps
            // ran to 135 and the next line starts at 100, stepping continues from 135, which keeps
            // the 45-unit spacing across the joint.
            if (currentStep < lineSimple.StartPosition)
            {
                currentStep = lineSimple.StartPosition;
            }

            while (stepCount >= 0 && currentStep <= lineSimple.FinishPosition)
            {
                var position = new Vector2();
                lineSimple.GetCoorFoot(currentStep, ref position);
                footstepData.Add(new Footstep(position, direction, currentStep));
                stepCount--;
                currentStep += DeltaPerStep;
            }
        }
        return footstepData;
    }
}
