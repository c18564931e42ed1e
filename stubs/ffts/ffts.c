/* Stand-in for the native FFTS library (ffts.dll) called by ZalsaNia.Kernel.MX's FastFourierTransform:
 * exports the six entry points it imports and hands the single-precision transforms on to FFTW3 (libfftw3f).
 * Data are interleaved complex floats (re, im); sign -1 is the forward transform, +1 the backward one (unscaled). */
#include <stdlib.h>
#include <fftw3.h>

/* A plan: the FFTW plan and which kind of transform it runs. */
typedef struct ffts_plan_t
{
	fftwf_plan plan;
	int kind; /* 0 complex, 1 real to complex, 2 complex to real */
} ffts_plan_t;

/* Wraps an FFTW plan; NULL when FFTW could not make one. */
static ffts_plan_t *ffts_wrap(fftwf_plan plan, int kind)
{
	ffts_plan_t *p;
	if (plan == NULL)
		return NULL;
	p = malloc(sizeof(ffts_plan_t));
	p->plan = plan;
	p->kind = kind;
	return p;
}

/* Plans a complex transform of rank dimensions (row-major, the last one varying fastest). */
static ffts_plan_t *ffts_init_complex(int rank, const int *n, int sign)
{
	size_t total = 1;
	int i;
	fftwf_complex *in, *out;
	fftwf_plan plan;
	for (i = 0; i < rank; i++)
		total *= (size_t)n[i];
	in = fftwf_malloc(sizeof(fftwf_complex) * total);
	out = fftwf_malloc(sizeof(fftwf_complex) * total);
	plan = fftwf_plan_dft(rank, n, in, out, sign < 0 ? FFTW_FORWARD : FFTW_BACKWARD, FFTW_ESTIMATE | FFTW_UNALIGNED);
	fftwf_free(in);
	fftwf_free(out);
	return ffts_wrap(plan, 0);
}

ffts_plan_t *ffts_init_1d(size_t N, int sign)
{
	int n = (int)N;
	return ffts_init_complex(1, &n, sign);
}

ffts_plan_t *ffts_init_2d(size_t N1, size_t N2, int sign)
{
	int n[2] = { (int)N1, (int)N2 };
	return ffts_init_complex(2, n, sign);
}

ffts_plan_t *ffts_init_nd(int rank, size_t *Ns, int sign)
{
	int i, *n = malloc(sizeof(int) * rank);
	ffts_plan_t *p;
	for (i = 0; i < rank; i++)
		n[i] = (int)Ns[i];
	p = ffts_init_complex(rank, n, sign);
	free(n);
	return p;
}

/* Forward: N reals to N/2+1 complex values; backward: N/2+1 complex values to N reals (input kept). */
ffts_plan_t *ffts_init_1d_real(size_t N, int sign)
{
	float *real = fftwf_malloc(sizeof(float) * N);
	fftwf_complex *complex = fftwf_malloc(sizeof(fftwf_complex) * (N / 2 + 1));
	fftwf_plan plan;
	if (sign < 0)
		plan = fftwf_plan_dft_r2c_1d((int)N, real, complex, FFTW_ESTIMATE | FFTW_UNALIGNED);
	else
		plan = fftwf_plan_dft_c2r_1d((int)N, complex, real, FFTW_ESTIMATE | FFTW_UNALIGNED | FFTW_PRESERVE_INPUT);
	fftwf_free(real);
	fftwf_free(complex);
	return ffts_wrap(plan, sign < 0 ? 1 : 2);
}

void ffts_execute(ffts_plan_t *p, const void *input, void *output)
{
	if (p->kind == 0)
		fftwf_execute_dft(p->plan, (fftwf_complex *)input, (fftwf_complex *)output);
	else if (p->kind == 1)
		fftwf_execute_dft_r2c(p->plan, (float *)input, (fftwf_complex *)output);
	else
		fftwf_execute_dft_c2r(p->plan, (fftwf_complex *)input, (float *)output);
}

void ffts_free(ffts_plan_t *p)
{
	fftwf_destroy_plan(p->plan);
	free(p);
}
