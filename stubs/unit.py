#!/usr/bin/env python3
"""Stand-in for the unit, the lab instrument that Galileo drives over a serial line.

Not the unit: a plain stand-in, so that the program's own CommThread, Message and
StateMachine run against something. It opens a pseudo-terminal, links it where the
program looks for its port (/dev/ttyUSB0, or the path given as the first argument)
and answers the unit's protocol: frames '<' payload '>' checksum CR, the checksum
being the byte sum from '<' to '>'. Every command gets one reply; what it answers
comes from what the program sent it (series, sequences, serial number, calibration,
delays, TTL sequence). Runs play the stored sequences in time, tune sends waveforms.

Usage: python3 stubs/unit.py [link-path]     (ends on SIGTERM or Ctrl+C)
"""
import os
import random
import select
import signal
import struct
import sys
import time
import tty

# the unit's error codes, as Message.ERROR_DEVICE_* reads them
ERR_CHKSUM, ERR_FRAME, ERR_UNKNOWN, ERR_RANGE, ERR_VALUE = 1, 2, 3, 4, 5
VERSION = "3.2"
DELAY_MIN, DELAY_MAX = 0, 20
RUN_MAX = 10000
RELAYS = 4
WAVE_EVERY = 0.3


class Refused(Exception):
    def __init__(self, code):
        Exception.__init__(self, code)
        self.code = code


def ints(text, count=None):
    try:
        values = [int(v) for v in text.split(",")] if text else []
    except ValueError:
        raise Refused(ERR_VALUE)
    if count is not None and len(values) != count:
        raise Refused(ERR_VALUE)
    return values


def in_range(value, low, high):
    if not low <= value <= high:
        raise Refused(ERR_RANGE)
    return value


def frame(payload):
    data = b"<" + payload + b">"
    return data + bytes([sum(data) & 0xFF, 0x0D])


class Unit:
    def __init__(self, send):
        self.send = send
        self.buf = b""
        self.serial = 17
        self.series = [0] * 25
        self.seqs = [[1, 1000] + [0, 50] * 8 for _ in range(25)]    # reps, cycle, (on, off) x 8
        self.ttl = [1, 100] + [0, 50] * 8
        self.trigger = 0
        self.relay = 1
        self.raw = [300 + 100 * r for r in range(RELAYS)]            # each relay's reading, counts
        self.offset, self.gain = 200, 0.1
        self.delays = [10] * 8
        self.updates = True
        self.error = 0
        self.plan = None        # the steps of the run in progress (or stopped, to resume)
        self.running = False
        self.step_end = 0.0
        self.tune_chan = 0
        self.next_wave = 0.0

    # ---------------------------------------------------------------- framing
    def feed(self, data):
        self.buf += data
        while True:
            start = self.buf.find(b"<")
            if start < 0:
                self.buf = b""          # bytes before a '<' are skipped
                return
            self.buf = self.buf[start:]
            pos = 1
            while True:
                end = self.buf.find(b">", pos)
                if end < 0 or end + 2 >= len(self.buf):
                    return              # wait for the rest of the frame
                if self.buf[end + 2] == 0x0D:
                    break
                pos = end + 1
            data, self.buf = self.buf[:end + 3], self.buf[end + 3:]
            if sum(data[:end + 1]) & 0xFF != data[end + 1]:
                self.refuse(ERR_CHKSUM)
            elif end == 1:
                self.refuse(ERR_FRAME)
            else:
                self.command(chr(data[1]), data[2:end].decode("ascii", "replace"))

    def reply(self, text):
        self.send(frame(text.encode("ascii")))

    def refuse(self, code):
        self.error = code
        self.reply("E%d" % code)

    def command(self, cmd, args):
        print("got %s%s" % (cmd, args), flush=True)
        handler = self.handlers().get(cmd)
        if handler is None:
            self.refuse(ERR_UNKNOWN)
            return
        try:
            self.reply(handler(args))
        except Refused as refused:
            self.refuse(refused.code)

    def handlers(self):
        return {
            "v": lambda a: "v%s,%d" % (VERSION, self.serial),
            "N": self.set_serial,
            "z": lambda a: "z" + ",".join(str(v) for v in self.series),
            "Z": self.set_series,
            "s": self.get_sequence,
            "S": self.set_sequence,
            "h": lambda a: "h%d" % self.trigger,
            "H": self.set_trigger,
            "P": self.set_relay,
            "p": lambda a: "p%.2f" % self.pressure(),
            "C": self.calibrate,
            "c": lambda a: "c%d,%s" % (self.offset, repr(self.gain)),
            "d": self.get_delay,
            "D": self.step_delay,
            "R": lambda a: self.start_run("R", a),
            "B": lambda a: self.start_run("B", a),
            "F": lambda a: self.start_run("F", a),
            "X": self.stop,
            "G": self.resume,
            "U": self.set_updates,
            "T": self.tune,
            "L": self.set_ttl,
            "M": lambda a: "M_OK",
            "e": lambda a: "e%d" % self.error,
        }

    # ---------------------------------------------------------------- settings
    def set_serial(self, args):
        self.serial = in_range(ints(args, 1)[0], 0, 9999)
        return "N_OK"

    def set_series(self, args):
        self.series = [in_range(v, 0, 1) for v in ints(args, 25)]
        return "Z_OK"

    def get_sequence(self, args):
        num = in_range(ints(args, 1)[0], 1, 25)
        return "s%d," % num + ",".join(str(v) for v in self.seqs[num - 1])

    def checked_sequence(self, args):
        values = ints(args, 19)
        in_range(values[0], 1, 25)
        in_range(values[1], 0, 65535)
        in_range(values[2], 1, 65535)
        for v in values[3:]:
            in_range(v, 0, 65535)
        return values

    def set_sequence(self, args):
        values = self.checked_sequence(args)
        self.seqs[values[0] - 1] = values[1:]
        return "S_OK%d" % values[0]

    def set_ttl(self, args):
        values = self.checked_sequence(args)
        self.ttl = values[1:]
        return "L_OK%d" % values[0]

    def set_trigger(self, args):
        self.trigger = in_range(ints(args, 1)[0], 0, 2)
        return "H_OK"

    def set_updates(self, args):
        self.updates = in_range(ints(args, 1)[0], 0, 1) == 1
        return "U_OK"

    # ---------------------------------------------------------------- pressure
    def set_relay(self, args):
        self.relay = in_range(ints(args, 1)[0], 1, RELAYS)
        return "P_OK"

    def pressure(self):
        return (self.raw[self.relay - 1] - self.offset) * self.gain

    def calibrate(self, args):
        try:
            value = float(args)
        except ValueError:
            raise Refused(ERR_VALUE)
        in_range(value, 0.0, 10000.0)
        self.gain = value / (self.raw[self.relay - 1] - self.offset)
        return "C_OK"

    # ---------------------------------------------------------------- delay
    def get_delay(self, args):
        chan = in_range(ints(args, 1)[0], 1, 8)
        return "d%d" % self.delays[chan - 1]

    def step_delay(self, args):
        parts = args.split(",")
        if len(parts) != 2 or parts[1] not in ("+", "-"):
            raise Refused(ERR_RANGE)
        chan = in_range(ints(parts[0], 1)[0], 1, 8)
        delay = self.delays[chan - 1] + (1 if parts[1] == "+" else -1)
        self.delays[chan - 1] = in_range(delay, DELAY_MIN, DELAY_MAX)
        return "D_OK"

    # ---------------------------------------------------------------- runs
    def steps(self, kind, count):
        enabled = [n for n in range(1, 26) if self.series[n - 1]]
        done = 0
        while enabled and (count == 0 or done < count):
            if kind == "R":
                order = enabled
            elif kind == "B":
                order = random.sample(enabled, len(enabled))    # each once, balanced
            else:
                order = [random.choice(enabled) for _ in enabled]
            for num in order:
                for rep in range(1, self.seqs[num - 1][0] + 1):
                    yield num, rep
            done += 1

    def start_run(self, kind, args):
        count = in_range(ints(args, 1)[0], 0, RUN_MAX)
        self.plan = self.steps(kind, count)
        self.running = True
        self.step_end = 0.0
        return kind + "_OK"

    def stop(self, args):
        self.running = False
        return "X_OK"

    def resume(self, args):
        if self.plan is None:
            raise Refused(ERR_VALUE)
        self.running = True
        self.step_end = 0.0
        return "G_OK"

    def tune(self, args):
        on, chan = ints(args, 2)
        in_range(on, 0, 1)
        in_range(chan, 1, 8)
        self.tune_chan = chan if on else 0
        self.next_wave = time.monotonic() + WAVE_EVERY
        return "T_OK"

    def waveform(self):
        # a step whose rise lasts longer the longer the channel's delay
        rise = 2 + self.delays[self.tune_chan - 1]
        high = self.offset + 1000
        points = []
        for i in range(100):
            if i < 20:
                v = self.offset
            elif i < 20 + rise:
                v = self.offset + (i - 20) * 1000 // rise
            else:
                v = high
            points.append(v + random.randint(-3, 3))
        return frame(b"W" + struct.pack("<100h", *points))

    def tick(self):
        now = time.monotonic()
        if self.running and now >= self.step_end:
            step = next(self.plan, None)
            if step is None:
                self.running = False
                self.plan = None
                self.reply("X_OK")      # end of run
            else:
                num, rep = step
                self.step_end = now + self.seqs[num - 1][1] / 1000.0
                if self.updates:
                    self.reply("U%d,%d" % (num, rep))
        if self.tune_chan and now >= self.next_wave:
            self.next_wave = now + WAVE_EVERY
            self.send(self.waveform())


def main():
    link = sys.argv[1] if len(sys.argv) > 1 else "/dev/ttyUSB0"
    master, slave = os.openpty()
    tty.setraw(slave)
    if os.path.lexists(link):
        os.remove(link)
    os.symlink(os.ttyname(slave), link)

    def finish(*_):
        if os.path.islink(link):
            os.remove(link)
        sys.exit(0)
    signal.signal(signal.SIGTERM, finish)
    signal.signal(signal.SIGINT, finish)
    print("unit stand-in on %s -> %s" % (link, os.ttyname(slave)), flush=True)

    unit = Unit(lambda data: os.write(master, data))
    while True:
        ready, _, _ = select.select([master], [], [], 0.01)
        if ready:
            unit.feed(os.read(master, 4096))
        unit.tick()


if __name__ == "__main__":
    main()
