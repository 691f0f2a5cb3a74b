using System;
using Host;
using StandIn;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
    public class VehicleTests
    {
        readonly ITestOutputHelper output;
        public VehicleTests(ITestOutputHelper output) { this.output = output; }

        [Fact]
        public void Scratch()
        {
            using (GameRun run = new GameRun())
            {
                GameObject atv = null, ground = null;
                Engine.RegisterScene("Yard", "Yard", () =>
                {
                    ground = Kit.Obj("Ground"); ground.AddComponent<BoxCollider>().size = new Vector3(400, 1, 400); ground.transform.position = new Vector3(0, -0.5f, 0);
                    GameObject[] v = Scenes.PlayerVehicles();
                    atv = UnityEngine.Object.Instantiate(v[0], new Vector3(0, 0.3f, 0), Quaternion.identity);
                });
                Engine.Start("Yard");
                Engine.Run(60);
                Rigidbody body = atv.GetComponent<Rigidbody>();
                body.constraints = RigidbodyConstraints.None; body.drag = 0.2f; body.angularDrag = 0.1f;
                WheelCollider[] w = atv.GetComponentsInChildren<WheelCollider>();
                output.WriteLine("start " + atv.transform.position + " grounded " + w[0].isGrounded);
                for (int i = 0; i < 240; i++)
                {
                    w[0].motorTorque = w[1].motorTorque = 4800;
                    w[0].steerAngle = w[1].steerAngle = i > 120 ? 20 : 0;
                    Engine.Step();
                    if (i % 30 == 0) output.WriteLine(i + " " + atv.transform.position + " v " + body.velocity.magnitude + " rpm " + w[0].rpm + " rot " + atv.transform.eulerAngles);
                }
                foreach (string l in run.Lines) if (l.Contains("exception")) { output.WriteLine(l); break; }
            }
        }
    }
}
