/*
 * Particle effect: moves each particle from its start position, velocity and time to where it is
 * now, turns its four corners into a camera-facing quad of the size and rotation picked with its
 * random values, and tints the texture with a colour that fades out over the particle's life.
 */

float4x4 View;
float4x4 Projection;

// Seconds since the particle system started; each particle carries the time it was added.
float CurrentTime;
float Duration;
float DurationRandomness;
float3 Gravity;
float EndVelocity;
float4 MinColor;
float4 MaxColor;
// Min and max of each range.
float2 RotateSpeed;
float2 StartSize;
float2 EndSize;

texture Texture;
sampler Sampler = sampler_state
{
    Texture = (Texture);
    MinFilter = Linear;
    MagFilter = Linear;
    MipFilter = Point;
    AddressU = Clamp;
    AddressV = Clamp;
};

struct VertexShaderInput
{
    float2 Corner : POSITION0;
    float3 Position : POSITION1;
    float3 Velocity : NORMAL0;
    float4 Random : COLOR0;
    float Time : TEXCOORD0;
};

struct VertexShaderOutput
{
    float4 Position : POSITION0;
    float4 Color : COLOR0;
    float2 TextureCoordinate : TEXCOORD0;
};

VertexShaderOutput VS(VertexShaderInput input)
{
    VertexShaderOutput output;

    // Random.x shortens the life by up to DurationRandomness times, Random.y picks the size,
    // Random.z the colour and Random.w the rotation speed.
    float age = CurrentTime - input.Time;
    float lifeTime = Duration / (1 + input.Random.x * DurationRandomness);
    float normalizedAge = saturate(age / lifeTime);

    // The speed goes evenly from Velocity to Velocity * EndVelocity over the life.
    float3 position = input.Position + input.Velocity * age * (1 + (EndVelocity - 1) * normalizedAge / 2)
        + Gravity * age * age / 2;

    float size = lerp(lerp(StartSize.x, StartSize.y, input.Random.y), lerp(EndSize.x, EndSize.y, input.Random.y), normalizedAge);
    float angle = lerp(RotateSpeed.x, RotateSpeed.y, input.Random.w) * age;
    float s, c;
    sincos(angle, s, c);
    float2 offset = float2(input.Corner.x * c - input.Corner.y * s, input.Corner.x * s + input.Corner.y * c) * size / 2;

    float4 viewPosition = mul(float4(position, 1), View);
    viewPosition.xy += offset;
    output.Position = mul(viewPosition, Projection);

    output.Color = lerp(MinColor, MaxColor, input.Random.z);
    output.Color.a *= 1 - normalizedAge;
    output.TextureCoordinate = (input.Corner * float2(1, -1) + 1) / 2;
    return output;
}

float4 PS(VertexShaderOutput input) : COLOR0
{
    return tex2D(Sampler, input.TextureCoordinate) * input.Color;
}

technique Particles
{
    pass P0
    {
        VertexShader = compile vs_2_0 VS();
        PixelShader = compile ps_2_0 PS();
    }
}
