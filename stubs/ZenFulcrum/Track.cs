// Stand-in for the ZenFulcrum track asset: a cart runs along its track at the lower of the track's
// acceleration and brakes target speeds and passes onto the next track at its end. No geometry and
// no physics; the host sets each track's length.
using System;
using UnityEngine;

namespace ZenFulcrum.Track
{
    public class Track : MonoBehaviour
    {
        public class Drive
        {
            public float targetSpeed;
        }

        public Track _nextTrack;
        public Drive acceleration = new Drive();
        public Drive brakes = new Drive();
        public float length;
    }

    public class TrackCart : MonoBehaviour
    {
        Track track;
        public float distance;

        public Track _currentTrack
        {
            get { return track; }
            set
            {
                track = value;
                distance = 0;
            }
        }

        void Update()
        {
            var body = GetComponent<Rigidbody>();
            if (track == null || body != null && body.constraints == RigidbodyConstraints.FreezeAll)
                return;
            distance += Math.Min(track.acceleration.targetSpeed, track.brakes.targetSpeed) * Time.deltaTime;
            if (distance < track.length)
                return;
            if (track._nextTrack != null)
                _currentTrack = track._nextTrack;
            else
                distance = track.length;
        }
    }
}
